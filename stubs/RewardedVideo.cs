// Plain stand-in for the rewarded-video ad service. No ad is shown here: every video reports that
// it was not watched to the end. Only a test's own call can set answerCompleted (internal, visible
// to the tests alone); nothing in the game or the start can.
public static class RewardedVideo
{
	internal static bool answerCompleted;

	/// <summary>Shows a rewarded video; true when it was watched to the end.</summary>
	public static bool Show()
	{
		return answerCompleted;
	}
}
