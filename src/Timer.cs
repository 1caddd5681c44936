/*
 * While playing and loaded, shows the elapsed time since startTime as minutes:seconds, so 125.7 s
 * reads "2:05"; otherwise the text is blank.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Timer : MonoBehaviour
{
	public Timer () {}
	public void Update () {
		if (GameManager.singleton.isPlaying && GameManager.singleton.isLoaded) {
			float time;
			time = Time.time - GameManager.singleton.startTime;
			float minutes;
			minutes = Mathf.Floor(time / 60);
			guiText.text = minutes + ":" + Mathf.Floor(Mathf.Floor(time) % 60).ToString("00");
		} else 
			guiText.text = string.Empty;
	}
	public void Main () {}
}
