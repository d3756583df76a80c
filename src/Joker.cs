/// <summary>
/// Joker kinds numbered 0 to 3, with Null as the zero value.
/// </summary>
[System.Serializable]
public enum Joker {
	Null = 0,
	ResolvePiece = 1,
	RevealArea = 2,
	SignalPiece = 3
}
