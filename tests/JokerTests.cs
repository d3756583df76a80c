/*
 * Exercises the joker actions on the first level of the first world. The button press and direct
 * calls to the reveal, signal and resolve handlers check the joker count, the saved options file,
 * the joker bonus, how a piece is tinted and selected, and the timing of the picture reveal.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JokerTests : GameTest
{
	/// <summary>
	/// Every test here starts from level 1 of the first world, which has two pieces.
	/// </summary>
	private void ToFirstLevel()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
	}

	[Fact]
	public void WithNoJokerLeftThePressChangesNothing()
	{
		ToFirstLevel();
		Click("jokersButton");
		Frames(30);
		// A fresh save holds no joker, so both pieces stay in the picker and no reveal starts.
		Assert.Equal(2, Picker.Length);
		Assert.False(Shown("picture_0_0"));
		Assert.Equal("X 0", Find("jokersText").text);
		// Nothing is written either, so the options file does not exist yet.
		Assert.False(File.Exists(Path.Combine(save, "options")));
	}

	[Fact]
	public void APressSpendsOneJokerSavesTheCountAndCostsTheJokerBonus()
	{
		ToFirstLevel();
		Player.updateJokers(2);
		Click("jokersButton");
		Assert.Equal(1, Player.getJokers());
		// Spending rewrites the options file at once, without waiting for a frame.
		Assert.Equal("1,1", File.ReadAllText(Path.Combine(save, "options")));
		Camera.GetComponent<ScoringController>().computeScore();
		// Recomputing the score after a spent joker leaves the joker bonus at zero.
		Assert.Equal(0, Player.getCurrentLevelScore().achievedJokerPoints);
	}

	[Fact]
	public void RevealShowsTheFinalPictureThenHidesIt()
	{
		ToFirstLevel();
		Game.jokerRevealArea();
		Frames(10);
		Drawn picture = Engine.drawn.Single(d => d.texture == "picture_0_0");
		// A 540 px square at 370,90 has its centre at 640,360.
		Assert.Equal((370, 90, 540, 540), ((int)picture.rect.x, (int)picture.rect.y, (int)picture.rect.width, (int)picture.rect.height));
		// Alpha values are sampled on a timeline: fading in at frame 10, fully shown at frame 23,
		// fading out at frame 33 and gone by frame 58.
		Assert.InRange(picture.alpha, 0.01f, 0.99f);
		Frames(13);
		Assert.Equal(1f, Engine.drawn.Single(d => d.texture == "picture_0_0").alpha);
		Frames(10);
		Assert.InRange(Engine.drawn.Single(d => d.texture == "picture_0_0").alpha, 0.01f, 0.99f);
		Frames(25);
		Assert.False(Shown("picture_0_0"));
	}

	[Fact]
	public void SignalTintsAndSelectsTheFirstWrongPiece()
	{
		ToFirstLevel();
		PieceInformation first = Place();
		// Three quarter turns bring the first piece to a correct rotation, so the signal skips it
		// and marks the second piece, which was left as placed.
		Rotate(3);
		PieceInformation second = Place();
		Game.deselect();
		Game.jokerSignalPiece();
		Assert.False(first.isFaultSignaled());
		Assert.True(second.isFaultSignaled());
		Assert.Same(second, Level.getSelectedPiece());
		// Two more turns bring the second piece right, and the tint is gone two frames later.
		Rotate(2);
		Frames(2);
		Assert.False(second.isFaultSignaled());
	}

	[Fact]
	public void WithAnEmptyPickerAndNothingLeftToSignalAJokerReveals()
	{
		ToFirstLevel();
		Place();
		Place();
		// Each of the two calls marks one wrong piece. After that no wrong piece is left unmarked
		// and the picker is empty, so further calls fall back to the reveal.
		Game.jokerSignalPiece();
		Game.jokerSignalPiece();
		Assert.All(Level.getCurrentPlayedPieces(), piece => Assert.True(piece.isFaultSignaled()));
		for (int i = 0; i < 4; i++)
			Game.jokerSignalPiece();
		Frames(10);
		Assert.True(Shown("picture_0_0"));
	}

	[Fact]
	public void ResolvePlacesAPickerPieceAtItsCorrectRotation()
	{
		ToFirstLevel();
		PieceInformation[] before = Picker;
		// The handler moves the piece itself, so the test waits for the board rather than
		// clicking.
		Game.jokerResolvePiece();
		WaitFor(() => Level.getCurrentPlayedPieces().Length == 1);
		PieceInformation piece = Level.getCurrentPlayedPieces()[0];
		Assert.Contains(piece, before);
		Assert.Equal(piece.correctRotation, piece.newRotation);
		Assert.DoesNotContain(piece, Picker);
	}
}
