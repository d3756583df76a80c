/// <summary>
/// Click, Hover and None cursor states, with fixed integer values for serialization.
/// </summary>
[System.Serializable]
public enum CursorState {
	Click = 0,
	Hover = 1,
	None = 2
}
