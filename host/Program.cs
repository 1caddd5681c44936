// The start: it does the engine's part that stubs/ can't know. It loads the first scene, then runs
// the engine's loop on commands read from standard input, one a line:
//   wait SECONDS, click X Y, drag X1 Y1 X2 Y2, key NAME, type TEXT, show
// Positions are pixels from the top left. End of input or Application.Quit ends the program and
// writes the prefs.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main () {
		Engine.Reset ();
		Scene.Start ();
		string line;
		while (!Engine.quitting && (line = Console.ReadLine ()) != null) {
			string[] word = line.Trim ().Split (' ');
			try {
				Run (word, line.Trim ());
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) {
				Console.WriteLine ("Commands: wait SECONDS, click X Y, drag X1 Y1 X2 Y2, key NAME, type TEXT, show");
			}
		}
		PlayerPrefs.Save ();
	}

	static float F (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	static void Run (string[] word, string line) {
		switch (word[0]) {
			case "wait":
				Engine.Wait (F (word[1]));
				break;
			case "click":
				Engine.Click (F (word[1]), F (word[2]));
				break;
			case "drag":
				Engine.Drag (F (word[1]), F (word[2]), F (word[3]), F (word[4]));
				break;
			case "key":
				Engine.Key (word[1]);
				break;
			case "type":
				Engine.Type (line.Substring (5));
				break;
			case "show":
				Show ();
				break;
			case "":
				break;
			default:
				throw new FormatException ();
		}
	}

	// Prints the last frame's GUI, the GUIText texts, the energy icons, where the ball, the
	// paddles and the camera are, the sky's tint, the crystal's colour and the conveyor's scroll.
	public static void Show () {
		Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "--- scene {0}, time {1:F2} (scale {2}), screen {3}x{4}", Application.loadedLevel, Time.time, Time.timeScale, Screen.width, Screen.height));
		foreach (GUIRecord r in GUI.drawn)
			if (r.text != "cursor" && (r.kind != "Label" || !string.IsNullOrEmpty (r.text)))
				Console.WriteLine ("  " + r.kind + " " + r.rect + (r.text != null ? " \"" + r.text.Replace ("\n", "\\n") + "\"" : "") + (r.state != null ? " " + r.state : "") + (r.disabled ? " disabled" : ""));
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType (typeof(GUIText)))
			Console.WriteLine ("  GUIText " + ((GUIText)o).gameObject.name + " \"" + ((GUIText)o).text + "\"");
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType (typeof(GUITexture)))
			if (((GUITexture)o).enabled && ((GUITexture)o).gameObject.name.StartsWith ("Energy"))
				Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "  GUITexture {0} alpha {1:F1}", ((GUITexture)o).gameObject.name, ((GUITexture)o).color.a));
		GameObject ball = GameObject.FindWithTag ("Player");
		if (ball) {
			Animation character = ball.GetComponent<Ball> ().character.animation;
			string clip = System.Array.Find (new string[] { "roll", "talk", "jump", "hurt" }, character.IsPlaying);
			Console.WriteLine ("  Ball " + ball.transform.position + " velocity " + ball.rigidbody.velocity + " playing " + clip);
		}
		foreach (string name in new string[] { "Paddle", "StickyPaddle" }) {
			Transform pad = GameObject.Find (name).transform;
			float angle = pad.eulerAngles.z > 359.95f ? 0 : pad.eulerAngles.z;
			Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "  {0} {1} length {2:F2} angle {3:F1}", name, pad.position, pad.localScale.x, angle));
		}
		if (Camera.main)
			Console.WriteLine ("  Camera " + Camera.main.transform.position + " sky " + Camera.main.GetComponent<Skybox> ().material.GetColor ("_Tint"));
		Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "  Crystal {0}, conveyor offset {1:F2}", GameObject.Find ("ChrystalSwitch").GetComponent<Renderer> ().sharedMaterial.GetColor ("_Color"), GameObject.Find ("Fliessband").GetComponent<Renderer> ().sharedMaterial.GetTextureOffset ("_MainTex").x));
	}
}
