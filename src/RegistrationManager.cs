/*
 * Keeps a registration name and code in static fields, filled from PlayerPrefs, from direct entry
 * or from SomersaultPlugin's dialog. ParseData turns a ten-hex-digit code into codea and codeb.
 * IsRegisteredA compares those with values derived from the name's bytes. Load, EnterCode or
 * RegisterNow must run before a check, since they are what set codea and codeb.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public partial class RegistrationManager : MonoBehaviour
{
	public static int codea;
	public static int codeb;
	public static int codec;
	public RegistrationManager () {}
	public static string code = string.Empty;
	public static string regname = string.Empty;
	/// <summary>
	/// (a|b) &amp; ~(a&amp;b) keeps the bits set in exactly one operand, which equals a ^ b.
	/// </summary>
	public static byte Xor (byte a, byte b) {
		return (byte)((a | b) & ~(a & b));
	}
	public static int XorI (int a, int b) {
		return (a | b) & ~(a & b);
	}
	public static bool IsRegisteredA () {
		if (code.Length != 10)
			return false;
		else 
			if (regname.Length < 2)
				return false;
		byte[] name;
		name = System.Text.Encoding.ASCII.GetBytes(regname);
		int first;
		first = 0;
		int last;
		last = 0;
		// ASCII encoding yields one byte per character, so indexing by regname.Length is in range.
		// first packs the first character low and the last high; last does the same with the
		// second and second-to-last.
		first = (int)name[0] + 256 * (int)name[regname.Length - 1];
		last = (int)name[1] + 256 * (int)name[regname.Length - 2];
		int rxor;
		rxor = RegistrationManager.XorI(first, last);
		int sum;
		sum = 0;
		int i;
		for (i = 0; i < regname.Length; i++) {
			sum = sum + (int)name[i];
		}
		// The byte sum is multiplied by the name length and truncated to 16 bits.
		sum = sum * regname.Length;
		sum = sum & 65535;
		return codea == rxor && codeb == sum;
	}
	public static bool IsRegisteredB () {
		return RegistrationManager.IsRegisteredA();
	}
	public static string GetCode () {
		return code;
	}
	public static string GetName () {
		// Reads PlayerPrefs rather than the regname field, so it returns the last saved name.
		return PlayerPrefs.GetString("regname", string.Empty);
	}
	public static void RegisterNow () {
		Screen.showCursor = true;
		bool wasFullScreen = Screen.fullScreen;
		Screen.fullScreen = false;
		int result = SomersaultPlugin.RegisterNow();
		// A result of 0 means the plugin returned a name and code, which are saved and parsed. A
		// result of 1 quits the application.
		if(result == 0) {
			System.Text.StringBuilder namebuf = new System.Text.StringBuilder(256);
			System.Text.StringBuilder codebuf = new System.Text.StringBuilder(256);
			SomersaultPlugin.GetRegUserName(namebuf);
			SomersaultPlugin.GetRegCode(codebuf);
			regname = namebuf.ToString();
			code = codebuf.ToString();
			PlayerPrefs.SetString("regname", regname);
			PlayerPrefs.SetString("code", code);
			ParseData();
		} else if(result == 1) //Close
            Application.Quit();
		Screen.showCursor = false;
		Screen.fullScreen = wasFullScreen;
	}
	public static void ParseData() {
		code = RegistrationManager.StripString(code, true);
		regname = RegistrationManager.StripString(regname, false);
		// Malformed codes (not 10 hex digits) are ignored, so codea and codeb keep their previous
		// values.
		if(code.Length != 10 || !System.Text.RegularExpressions.Regex.IsMatch(code, "^[0-9A-Fa-f]*$"))
			return;
		string firraw;
		// Hex digits are taken in a fixed scrambled order. codec's single byte is repeated into
		// both bytes, so hex 1F becomes 0x1F1F before it is XORed into codea and codeb.
		firraw = string.Empty + code[8] + code[2] + code[3] + code[0];
		string secraw;
		secraw = string.Empty + code[6] + code[9] + code[4] + code[5];
		string rxraw;
		rxraw = string.Empty + code[7] + code[1];
		codea = System.Convert.ToInt32(firraw, 16);
		codeb = System.Convert.ToInt32(secraw, 16);
		codec = System.Convert.ToInt32(rxraw, 16);
		codec = codec + 256 * codec;
		codea = RegistrationManager.XorI(codea, codec);
		codeb = RegistrationManager.XorI(codeb, codec);
	}
	public static void Load () {
		regname = PlayerPrefs.GetString("regname", string.Empty);
		code = PlayerPrefs.GetString("code", string.Empty);
		ParseData();
	}
	public static void EnterCode (string newname, string newcode) {
		regname = newname;
		code = newcode;
		PlayerPrefs.SetString("regname", regname);
		PlayerPrefs.SetString("code", code);
		ParseData();
	}
	public void Main () {}
}
