/*
 * Checks that the world picker's sound toggle mutes both the music and the effects source, and
 * that the setting survives a second start on the same save folder.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	private static AudioSource Music => Camera.GetComponent<AudioSource>();
	private static AudioSource Effects => GameObject.Find("AudioSfxSource").GetComponent<AudioSource>();

	[Fact]
	public void TheToggleMutesBothSourcesIsSavedAndTheNextStartRestoresIt()
	{
		ToWorlds();
		Assert.True(Music.isPlaying);
		Click("soundOffToggle");
		Frames(1);
		Assert.True(Music.mute && Effects.mute);
		Assert.False(Game.getSoundOn());
		Assert.NotNull(Find("soundOnToggle"));

		// A second start on the same save folder keeps both sources muted.
		ToWorlds();
		Assert.True(Music.mute && Effects.mute);
		Assert.False(Game.getSoundOn());
		Assert.NotNull(Find("soundOnToggle"));
		Click("soundOnToggle");
		Assert.False(Music.mute || Effects.mute);
		Assert.True(Music.isPlaying);
	}
}
