using UnityEngine;

/// <summary>
/// A solid that hurts the ball when it touches it and each step it stays in touch; the
/// GameManager's damage safety time spaces the hits.
/// </summary>
[System.Serializable]
public class Hazard : MonoBehaviour {
	public void OnCollisionEnter (Collision collision) {
		OnCollisionStay (collision);
	}

	public void OnCollisionStay (Collision collision) {
		if (collision.transform.GetComponent (typeof(Ball)) != null)
			GameManager.singleton.HurtBall ();
	}
}
