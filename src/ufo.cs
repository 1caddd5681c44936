/*
 * Moves the object along +x each physics step, and its speed grows by accel per second.
 */
using UnityEngine;

[System.Serializable]
public class ufo : MonoBehaviour {
	public float v = 10.0f;
	public float accel = 0.6f;
	
	public void FixedUpdate () {
		Vector3 pos = transform.position;
		pos.x += Time.deltaTime * v;
		transform.position = pos;
		v += accel * Time.deltaTime;
	}
}
