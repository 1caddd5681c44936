using UnityEngine;

/// <summary>
/// The sticky paddle: a ball that reaches its face is held there, its speed into the paddle taken
/// away. Its face spans the same part of the pad as JumpPad's.
/// </summary>
[System.Serializable]
public class StickPaddle : MonoBehaviour {
	public float offset = 0.5f;
	private Transform ball;

	public void FixedUpdate () {
		if (!GameManager.singleton.isPlaying)
			return;
		if (!ball) {
			GameObject ballGO = GameObject.FindWithTag ("Player");
			if (!ballGO)
				return;
			ball = ballGO.transform;
		}
		if (ball.rigidbody.isKinematic)
			return;
		Vector3 posClose = ball.position - transform.position;
		float posCloseUp = Vector3.Dot (posClose, transform.up);
		float posCloseRight = Vector3.Dot (posClose, transform.right);
		float radius = ball.localScale.x * 0.5f;
		if (posCloseRight < radius && posCloseRight > -transform.localScale.x - radius && Mathf.Abs (posCloseUp) < offset + radius) {
			float sign = Mathf.Sign (posCloseUp);
			ball.position = transform.position + transform.up * offset * sign + transform.right * posCloseRight;
			float into = Vector3.Dot (ball.rigidbody.velocity, transform.up);
			if (into * sign < 0)
				ball.rigidbody.velocity = ball.rigidbody.velocity - transform.up * into;
		}
	}
}
