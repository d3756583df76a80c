/// <summary>
/// Three difficulty levels, EASY to HARD, numbered 0 to 2 for serialization.
/// </summary>
[System.Serializable]
public enum Difficulty {
	EASY = 0,
	MEDIUM = 1,
	HARD = 2
}
