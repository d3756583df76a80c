/*
 * Calls PlayerPrefsX, JokerController.generateNewBonuses and the Interpolation curves directly,
 * with no scene running, checking stored values, defaults, the bonus count and values sampled part
 * way through a curve.
 */
using UnityEngine;
using Xunit;

public class OfferedCallsTests : GameTest
{
	[Fact]
	public void PlayerPrefsXRoundTripsAndDefaults()
	{
		PlayerPrefsX.SetBool("b", true);
		Assert.True(PlayerPrefsX.GetBool("b"));
		// A missing key gives the default passed in.
		Assert.True(PlayerPrefsX.GetBool("none", true));
		Assert.True(PlayerPrefsX.SetIntArray("i", new[] { 3, 0, -7 }));
		Assert.Equal(new[] { 3, 0, -7 }, PlayerPrefsX.GetIntArray("i", 1, 5));
		// An empty array is refused with false, and the earlier value stays stored.
		Assert.False(PlayerPrefsX.SetIntArray("i", new int[0]));
		Assert.Equal(new[] { 3, 0, -7 }, PlayerPrefsX.GetIntArray("i"));
		// For a missing key, the default value is repeated the given number of times. With no
		// count, as checked below, the result is empty.
		Assert.Equal(new[] { 1, 1 }, PlayerPrefsX.GetIntArray("none", 1, 2));
		Assert.True(PlayerPrefsX.SetFloatArray("f", new[] { 1.5f, -0.25f }));
		Assert.Equal(new[] { 1.5f, -0.25f }, PlayerPrefsX.GetFloatArray("f"));
		Assert.Equal(new[] { 0.5f }, PlayerPrefsX.GetFloatArray("none", 0.5f, 1));
		Assert.True(PlayerPrefsX.SetStringArray("s", new[] { "a b", "c" }));
		Assert.Equal(new[] { "a b", "c" }, PlayerPrefsX.GetStringArray("s"));
		Assert.Equal(new[] { "x", "x" }, PlayerPrefsX.GetStringArray("none", "x", 2));
		Assert.Empty(PlayerPrefsX.GetStringArray("none"));
		PlayerPrefsX.SetVector3("v", new Vector3(1, 2, 3));
		Vector3 v = PlayerPrefsX.GetVector3("v");
		Assert.Equal((1f, 2f, 3f), (v.x, v.y, v.z));
		Assert.Equal(0f, PlayerPrefsX.GetVector3("none").x);
	}

	[Fact]
	public void GenerateNewBonusesCountsTheMaximaCappedByTheGivenNumber()
	{
		ScoreAchieved score = new ScoreAchieved(100, 200, 30, 300, 1000, 100, 100, 30, 300, 900);
		// Of the maxima 100, 200, 30 and 300, the achieved 100, 100, 30 and 300 match three, which
		// a cap of 2 cuts to 2.
		Assert.Equal(3, JokerController.generateNewBonuses(score, 4));
		Assert.Equal(2, JokerController.generateNewBonuses(score, 2));
	}

	[Fact]
	public void InterpolationCurvesHoldTheirEnds()
	{
		Engine.Reset();
		// Each value below is its curve at half of a two-second run: 5 = 10 × 0.5, 1.25 = 10 ×
		// 0.5³, 7.071 = 10 × √0.5 and 10/24 = 10 × 0.5³ / 3. So 30 frames stand for one second
		// here.
		Engine.Frames(30);
		Assert.Equal(5f, Interpolation.linearInterpolate(0, 10, 2, 0), 3);
		Assert.Equal(1.25f, Interpolation.cubicInterpolate(0, 10, 2, 0), 3);
		Assert.Equal(7.071f, Interpolation.sqrtInterpolate(0, 10, 2, 0), 3);
		Assert.Equal(10f / 24, Interpolation.oneThirdCubicInterpolate(0, 10, 2, 0), 3);
		// A run of 0.5 s has already ended and holds its end value, and a run that starts 5 s
		// later still holds its start value.
		Assert.Equal(10f, Interpolation.linearInterpolate(0, 10, 0.5f, 0));
		Assert.Equal(0f, Interpolation.cubicInterpolate(0, 10, 2, 5));
		// At 0.5³ = 1/8, x goes 0→8 to 1 and width goes 8→16 to 9.
		Rect r = Interpolation.cubicRectangleInterpolate(new Rect(0, 0, 8, 8), new Rect(8, 8, 16, 16), 2, 0);
		Assert.Equal((1f, 9f), (r.x, r.width));
	}
}
