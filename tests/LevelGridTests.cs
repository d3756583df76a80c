/*
 * Checks which buttons on the first world's level grid are open, what they show, and how many full
 * stars scored levels draw.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelGridTests : GameTest
{
	/// <summary>
	/// Grid buttons are labelled from 1, so level 0 carries the text "1".
	/// </summary>
	private static Drawn LevelButton(int level)
	{
		return Engine.drawn.First(d => d.style == "levelStyle" && d.text == (level + 1).ToString());
	}

	[Fact]
	public void TheFirstLevelIsOpenAndPickingItShowsTheGame()
	{
		ToWorlds();
		ToGrid(0);
		// An open level is drawn as a Button and a locked one as a Box, each with its own texture.
		Assert.Equal("Button", LevelButton(0).kind);
		Assert.Equal("umbrella", LevelButton(0).texture);
		Assert.Equal("Box", LevelButton(1).kind);
		Assert.Equal("lockedUmbrella", LevelButton(1).texture);
		ToLevel(0);
		Assert.Equal("Level 1 : Garden 1", Find("LevelTitle").text);
		Assert.Equal(Level.getPieces().Length, Engine.drawn.Count(d => d.style == "Thumbnails"));
	}

	[Fact]
	public void TheNextLevelOpensOnceTheOneBeforeHasAScoreAndItsDifficultyIsOpen()
	{
		ToWorlds();
		Score(0, 0, 5, 70);
		ToGrid(0);
		Assert.Equal("Button", LevelButton(5).kind);
		// Level 7 follows a scored level 6 but is MEDIUM, and EASY is not finished in every world.
		Assert.Equal("Box", LevelButton(6).kind);
		// A score of 70 out of 100 gives two stars, drawn inside the first button's box, and six
		// scored levels at two stars each give the 12 counted next.
		Assert.Equal(2, Engine.drawn.Count(d => d.texture == "fullStarTexture" && d.rect.y > LevelButton(0).rect.y && d.rect.y < LevelButton(0).rect.y + LevelButton(0).rect.height && d.rect.x < LevelButton(0).rect.x + LevelButton(0).rect.width));
		Assert.Equal(12, Engine.drawn.Count(d => d.texture == "fullStarTexture"));
	}
}
