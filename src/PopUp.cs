/// <summary>
/// Pop-up identifiers numbered 0 to 5, where None is the zero value.
/// </summary>
[System.Serializable]
public enum PopUp {
	None = 0,
	Help = 1,
	Credits = 2,
	Options = 3,
	Gallery = 4,
	ChooseLanguage = 5
}
