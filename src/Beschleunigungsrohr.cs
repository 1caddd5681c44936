/*
 * While a Ball touches this collider, and for 0.2 seconds after the last contact, FixedUpdate
 * overwrites that ball's velocity each step; the collision callbacks only store the ball's body
 * and restart the timer.
 */
using UnityEngine;

[System.Serializable]
public class Beschleunigungsrohr : MonoBehaviour {
	public float v = 20.0f;
	public float grad = 5.0f;
	private float pushTimeLeft = 0;
	private Rigidbody collRB;
	public bool useTransform = true;
	
	public void OnCollisionEnter ( Collision coll  ) {
		if(coll.transform.GetComponent(typeof(Ball)) != null) {
			collRB = coll.rigidbody;
			pushTimeLeft = 0.2f;
		}
	}
	
	public void OnCollisionStay ( Collision coll  ) {
		OnCollisionEnter(coll);
	}		
			
	public void FixedUpdate () {
		if(pushTimeLeft > 0) {
			pushTimeLeft -= Time.deltaTime;
			
			Vector3 dist = collRB.transform.position;
			dist.y = 0;
			if(useTransform)
				dist.x -= transform.position.x;
			else dist.x -= 10;
			
			dist = dist.normalized;
			
			Vector3 dir = dist;
			// A quarter turn about Y: (1,0,0) becomes (0,0,-1), so v=20 and grad=5 give velocity
			// (0,-4,-20).
			dir.x = dist.z;
			dir.z = -dist.x;

			collRB.velocity = dir * v + Vector3.down * v/grad;
		}
	}
}
