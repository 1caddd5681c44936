using UnityEngine;

/// <summary>
/// Shows the course the followed ball will take: its markers stand along the path that the ball's
/// velocity and gravity give, stepTime seconds apart.
/// </summary>
[System.Serializable]
public class ShowPath : MonoBehaviour {
	public GameObject follow;
	public GameObject marker;
	public int numMarkers = 10;
	public float stepTime = 0.1f;
	private GameObject[] markers;

	public void Update () {
		if (!follow)
			return;
		if (markers == null) {
			markers = new GameObject[numMarkers];
			for (int i = 0; i < numMarkers; i++) {
				markers [i] = (GameObject)Instantiate (marker);
				markers [i].transform.parent = transform;
			}
		}
		Vector3 velocity = follow.rigidbody.velocity;
		for (int i = 0; i < numMarkers; i++) {
			float t = (i + 1) * stepTime;
			markers [i].transform.position = follow.transform.position + velocity * t + Physics.gravity * (0.5f * t * t);
		}
	}
}
