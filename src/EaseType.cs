/// <summary>
/// Easing modes None, In, Out and InOut with fixed integer values.
/// </summary>
[System.Serializable]
public enum EaseType {
	None = 0,
	In = 1,
	Out = 2,
	InOut = 3
}
