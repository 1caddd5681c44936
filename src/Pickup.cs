using UnityEngine;

/// <summary>
/// Collected when the ball enters it: the GameManager runs the pickup, so that its timed effects
/// outlive the pickup, which is removed.
/// </summary>
[System.Serializable]
public class Pickup : MonoBehaviour {
	public PickupType pickupType;

	public void OnTriggerEnter (Collider other) {
		if (other.GetComponent (typeof(Ball)) != null) {
			GameManager.singleton.StartCoroutine (GameManager.singleton.CollectPickup (pickupType));
			Destroy (gameObject);
		}
	}
}
