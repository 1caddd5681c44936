using UnityEngine;

/// <summary>
/// The level's goal: the ball that enters it finishes the level.
/// </summary>
[System.Serializable]
public class Goal : MonoBehaviour {
	public void OnTriggerEnter (Collider other) {
		if (other.GetComponent (typeof(Ball)) != null)
			GameManager.singleton.StartCoroutine (GameManager.singleton.FinishLevel ());
	}
}
