/*
 * Plays level 1 of the first world by clicking at screen points. The tests check placing pieces
 * from the picker, turning them, sending them back with a double click, picking the piece on top
 * where pieces overlap, and when the level counts as cleared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void ATappedThumbnailGoesOntoTheBoardAndTheRotateButtonTurnsIt()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		PieceInformation piece = Place();
		Assert.DoesNotContain(piece, Picker);
		Assert.Same(piece, Level.getSelectedPiece());
		Assert.True(Shown(piece.texture.name));
		float before = piece.newRotation;
		Rotate(1);
		// The stored angle changes at once, while the drawn angle reaches it over the next 40
		// frames and is kept within 0–359.
		Assert.Equal(before + 90, piece.newRotation);
		Frames(40);
		Assert.Equal((before + 90) % 360, Engine.drawn.Last(d => d.texture == piece.texture.name).rotation);
	}

	[Fact]
	public void ATappedThumbnailGlidesFromItsSlotAtThumbnailSize()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		Drawn slot = Find("Thumbnails");
		string thumbnail = Picker[0].thumbnailContent.name;
		Click(slot.centre.x, slot.centre.y);
		// The piece is drawn with its thumbnail texture right after the tap, at the slot's size
		// and centred inside the slot.
		Drawn glide = Engine.drawn.Last(d => d.texture == thumbnail);
		Assert.Equal((slot.rect.width, slot.rect.height), (glide.rect.width, glide.rect.height));
		Assert.InRange(glide.centre.x, slot.rect.x, slot.rect.x + slot.rect.width);
		Assert.InRange(glide.centre.y, slot.rect.y, slot.rect.y + slot.rect.height);
	}

	[Fact]
	public void TappingThumbnailsAndSendingPiecesBackKeepsThePickerInPlace()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		Rect first = Find("Thumbnails").rect;
		for (int i = 0; i < 3; i++)
		{
			// Piece k of two covers the k-th of two rings around the board's centre.
			PieceInformation piece = Place();
			// For index 0 this is x 710, for index 1 x 845. Two clicks make a double click that
			// sends the piece back.
			Click(640 + 70 + 135 * piece.getIndex(), 360);
			Click(640 + 70 + 135 * piece.getIndex(), 360);
			Frames(2);
			Assert.Equal(2, Picker.Length);
		}
		// After three trips to the board and back, the first slot has not moved.
		Assert.Equal(first, Find("Thumbnails").rect);
	}

	[Fact]
	public void ADoubleClickOnAPlacedPieceSendsItBackToThePicker()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		PieceInformation inner = Place();
		PieceInformation outer = Place();
		Rotate(1);
		// The outer piece of two covers the outer half of the board around its centre.
		Click(640 + 200, 360);
		Click(640 + 200, 360);
		Frames(2);
		Assert.Contains(outer, Picker);
		// A piece sent back loses its turns and returns to its starting rotation.
		Assert.Equal(outer.initialRotation, outer.newRotation);
		Assert.Equal(new[] { inner }, Level.getCurrentPlayedPieces());
		// A selection that is not on the board leaves the board as it is.
		Level.setSelectedPiece(outer, -1);
		Level.removeSelectedPiece();
		Assert.Equal(new[] { inner }, Level.getCurrentPlayedPieces());
	}

	[Fact]
	public void AClickWherePlacedPiecesOverlapSelectsTheOneDrawnOnTop()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		PieceInformation under = Place();
		PieceInformation top = Place();
		// Giving the lower piece the upper one's texture makes both cover the clicked point, so
		// the pick depends on drawing order.
		under.texture = top.texture;
		Game.deselect();
		Click(640 + 200, 360);
		Assert.Same(top, Level.getSelectedPiece());
	}

	[Fact]
	public void TheLevelClearsOnlyWhenEveryPieceIsPlacedAtACorrectRotation()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		PieceInformation first = Place();
		Rotate(3);
		Frames(40);
		// Three quarter turns bring this piece to 360, which counts as correct without wrapping to
		// 0.
		Assert.Equal(360, first.newRotation);
		Assert.False(Level.isLevelCleared());
		PieceInformation second = Place();
		Rotate(1);
		Frames(40);
		Assert.False(Level.isLevelCleared());
		Rotate(1);
		Assert.False(Level.isLevelCleared());
		// The second correct turn clears the level only after the 31 frames that the turn takes to
		// finish, and the picker is then removed.
		Frames(31);
		Assert.True(Level.isLevelCleared());
		Assert.Null(Find("Thumbnails"));
		// The finished picture fades in over the board.
		Frames(45);
		Drawn picture = Engine.drawn.Single(d => d.texture == "picture_0_0");
		Assert.Equal((370f, 540f), (picture.rect.x, picture.rect.width));
		Assert.InRange(picture.alpha, 0.1f, 0.9f);
	}
}
