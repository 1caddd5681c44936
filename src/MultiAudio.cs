using UnityEngine;

/// <summary>
/// Plays one of its clips, picked at random, on the object's AudioSource.
/// </summary>
[System.Serializable]
public class MultiAudio : MonoBehaviour {
	public AudioClip[] clips;

	public void Play () {
		audio.clip = clips [Random.Range (0, clips.Length)];
		audio.Play ();
	}
}
