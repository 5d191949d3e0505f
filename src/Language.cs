/// <summary>
/// Game languages; the values are what is saved under "Lang" and index the language buttons.
/// </summary>
public enum Language
{
	English = 0,
	French = 1,
	German = 2,
	Portugese = 4,
	Spanish = 5
}
