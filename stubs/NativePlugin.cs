// Stand-in for the game's native plug-in. Its language call maps the system's language setting
// (LANG: de is German = 1, fr is French = 2, anything else English = 0). Its in-game purchase
// dialog is a billing service: it always answers "not paid" (neither 0, registered, nor 1, close)
// and never hands out a name or code.
public static class SomersaultPlugin
{
	public const int NotPaid = 2;

	public static int GetLanguage () {
		string lang = System.Environment.GetEnvironmentVariable ("LANG") ?? "";
		if (lang.StartsWith ("de"))
			return 1;
		if (lang.StartsWith ("fr"))
			return 2;
		return 0;
	}

	public static int RegisterNow () {
		return NotPaid;
	}

	public static void GetRegUserName (System.Text.StringBuilder name) {}

	public static void GetRegCode (System.Text.StringBuilder code) {}
}
