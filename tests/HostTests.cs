/*
 * Feeds text commands to Program.Run on a started game and checks what it writes and returns: true
 * after each command, including bad ones, whose errors are printed, and false after quit.
 */
using System.IO;
using Xunit;

public class HostTests : GameTest
{
	[Fact]
	public void CommandsRunFramesAndScreenPrintsWhatWasDrawn()
	{
		Start();
		StringWriter output = new StringWriter();
		Assert.True(Program.Run("wait 200", output));
		Assert.True(Program.Run("screen", output));
		Assert.Contains("Button [playButton] \"Play\" (77,216,358,72)", output.ToString());
		// 256,252 is the centre of the printed play button: 77 + 358/2 and 216 + 72/2. With the
		// tutorial not done, this leads to the help text checked at the end.
		Assert.True(Program.Run("click 256 252", output));
		Assert.True(Program.Run("jump", output));
		Assert.True(Program.Run("click x 1", output));
		Assert.Contains("unknown command: jump", output.ToString());
		Assert.Contains("not a number in: click x 1", output.ToString());
		Assert.False(Program.Run("quit", output));
		Frames(2);
		Assert.NotNull(Find("helpTextStyle"));
	}
}
