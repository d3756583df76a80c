// Plain stand-in for the app store's in-app purchase service. No store is reached here: every
// purchase answers unpaid. Only a test's own call can set answerPaid (internal, visible to the
// tests alone); nothing in the game or the start can.
public static class InAppStore
{
	internal static bool answerPaid;

	/// <summary>Asks the store for the purchase of product; true when it is paid.</summary>
	public static bool Purchase(string product)
	{
		return answerPaid;
	}
}
