using UnityEngine;

/// <summary>
/// A coin worth numPickups coins of the level total, collected when the ball enters it.
/// </summary>
[System.Serializable]
public class SuperCoin : MonoBehaviour {
	public int numPickups = 10;

	public void OnTriggerEnter (Collider other) {
		if (other.GetComponent (typeof(Ball)) != null) {
			for (int i = 0; i < numPickups; i++)
				GameManager.singleton.StartCoroutine (GameManager.singleton.CollectPickup (PickupType.Coin));
			Destroy (gameObject);
		}
	}
}
