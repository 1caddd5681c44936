/// <summary>
/// The other half of RegistrationManager.
/// </summary>
public partial class RegistrationManager {
	/// <summary>
	/// Gives the text without the white space that pasting leaves around it; the code (true) and
	/// the name (false) are stripped alike.
	/// </summary>
	public static string StripString (string text, bool isCode) {
		return text.Trim ();
	}
}
