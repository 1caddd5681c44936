using UnityEngine;
using System.Collections;

/// <summary>
/// The player's ball: it speaks through speech bubbles, plays its character's animations and keeps
/// the solid it touches, with the contact point and normal, for JumpPad.
/// </summary>
[System.Serializable]
public class Ball : MonoBehaviour {
	public GameObject bubble;
	public GameObject character;
	public float jumpVelo = 8.0f;
	public bool coll;
	public Vector3 collPoint, collNormal;

	/// <summary>
	/// Shows a speech bubble hooked to the ball, living for the Bubble's own default time.
	/// </summary>
	public Bubble Say (string text) {
		GameObject o = (GameObject)Instantiate (bubble);
		Bubble b = (Bubble)o.GetComponent (typeof(Bubble));
		b.hookObject = gameObject;
		b.SetText (text);
		return b;
	}

	public void Say (string text, float seconds) {
		Say (text).timeToLive = seconds;
	}

	public void Talk (float seconds) {
		StartCoroutine (Talking (seconds));
	}

	private IEnumerator Talking (float seconds) {
		character.animation.Play ("talk");
		yield return new WaitForSeconds (seconds);
		character.animation.Play ("roll");
	}

	public void Jump () {
		character.animation.Play ("jump");
		rigidbody.velocity = Vector3.up * jumpVelo;
	}

	public void Hurt () {
		character.animation.Play ("hurt");
	}

	// The contact is cleared each step and set again by the collision messages after it.
	public void FixedUpdate () {
		coll = false;
	}

	public void OnCollisionEnter (Collision collision) {
		OnCollisionStay (collision);
	}

	public void OnCollisionStay (Collision collision) {
		coll = true;
		collPoint = collision.contacts[0].point;
		collNormal = collision.contacts[0].normal;
	}
}
