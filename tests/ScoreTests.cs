/*
 * Drives the scoring through solved levels and direct ScoringController calls. The tests check
 * each bonus and its penalties, the stars taken from the truncated percentage, the joker for a
 * full score, and that a score is kept and saved only when it is better.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreTests : GameTest
{
	[Fact]
	public void ABestRunGivesEveryBonusThreeStarsAndAJokerAllSaved()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		Solve();
		ScoreAchieved score = Player.getCurrentLevelScore();
		// Two pieces, 6 s allowed, five quarter turns at least.
		Assert.Equal(new[] { 250, 200, 30, 300, 980 }, new[] { score.achievedRotPoints, score.achievedManipPoints, score.achievedTimePoints, score.achievedJokerPoints, score.achievedLevelScore });
		// 980 of a possible 980 gives three stars and one joker, both written to the save files.
		Assert.Equal(3, Engine.drawn.Count(d => d.texture == "starTexture"));
		Assert.Equal("+ 1 jokers", Find("RotateButtonLabel").text);
		Assert.Equal(1, Player.getJokers());
		Assert.Equal("1,1", File.ReadAllText(Path.Combine(save, "options")));
		Assert.StartsWith("980,0,", File.ReadAllText(Path.Combine(save, "worldscores0")));
		Assert.StartsWith("3,0,", File.ReadAllText(Path.Combine(save, "worldachievements0")));
	}

	[Fact]
	public void ExtraTurnsAndClicksJokersAndTimeCostTheirBonuses()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		ScoringController scoring = Camera.GetComponent<ScoringController>();
		for (int i = 0; i < 7; i++)
			scoring.updateNbRotations();
		scoring.updateNbClics(0, 1);
		scoring.updateNbClics(0, 1);
		scoring.computeScore();
		ScoreAchieved score = Player.getCurrentLevelScore();
		// Seven quarter turns against the minimum of five cost two penalties of 50 each.
		Assert.Equal(250 - 2 * 50, score.achievedRotPoints);
		// Two clicks halve the 200 handling bonus.
		Assert.Equal(100, score.achievedManipPoints);
		Assert.Equal(30, score.achievedTimePoints);
		Assert.Equal(200, score.baseScore);
		// With these bonuses the total is high enough for two stars.
		Assert.Equal(2, score.achievements);

		for (int i = 0; i < 10; i++)
			scoring.updateNbRotations();
		scoring.updateJoker(true);
		scoring.updateTime(Time.time + 6);
		scoring.computeScore();
		score = Player.getCurrentLevelScore();
		Assert.Equal(new[] { 0, 0, 0 }, new[] { score.achievedRotPoints, score.achievedJokerPoints, score.achievedTimePoints });
		Assert.Equal(300, score.achievedLevelScore);
		Assert.Equal(0, score.achievements);
	}

	[Fact]
	public void APieceThatStartsRightNeedsNoTurnSoABestRunGetsTheWholeRotationBonus()
	{
		ToWorlds();
		Score(0, 0, 1);
		ToGrid(0);
		ToLevel(2);
		// Level 3 holds a piece that needs no turn, so the minimum turn count leaves it out.
		Assert.Contains(Level.getPieces(), piece => piece.initialRotation == 0);
		Solve();
		ScoreAchieved score = Player.getCurrentLevelScore();
		Assert.Equal(score.maxRotPoints, score.achievedRotPoints);
	}

	[Theory]
	[InlineData(199, 1)]
	[InlineData(201, 2)]
	[InlineData(300, 3)]
	public void StarsTruncateThePercentage(int achieved, int stars)
	{
		// 199/300 is 66.3% and 201/300 is 67%, which cross the two-star threshold, and 300/300
		// gives three stars.
		Assert.Equal(stars, new ScoreAchieved(0, 0, 0, 0, 300, 0, 0, 0, 0, achieved).achievements);
	}

	[Fact]
	public void OnlyABetterScoreIsKeptAndSaved()
	{
		ToWorlds();
		// 250 out of 300 wins no joker. 300 is a full score and wins one. The lower 299 that
		// follows wins none and replaces nothing, so 300 stays saved.
		Player.setCurrentLevelScore(new ScoreAchieved(0, 0, 0, 0, 300, 0, 0, 0, 0, 250));
		Assert.Equal(0, Player.getLastWonJokers());
		Player.setCurrentLevelScore(new ScoreAchieved(0, 0, 0, 0, 300, 0, 0, 0, 0, 300));
		Assert.Equal(1, Player.getLastWonJokers());
		Player.setCurrentLevelScore(new ScoreAchieved(0, 0, 0, 0, 300, 0, 0, 0, 0, 299));
		Assert.Equal(0, Player.getLastWonJokers());
		Assert.Equal(1, Player.getJokers());
		Assert.Equal(300, Player.getScoreLevel(0, 0));
		Assert.Equal(300, Player.getWorldProgression(0).worldScore);
		Assert.StartsWith("300,", File.ReadAllText(Path.Combine(save, "worldscores0")));
	}
}
