/// <summary>
/// A text in English, German and French; GetString gives the one of the game's language.
/// </summary>
[System.Serializable]
public class MultiString {
	public string en, de, fr;

	public string GetString () {
		return GameManager.singleton.MultiStr (en, de, fr);
	}
}
