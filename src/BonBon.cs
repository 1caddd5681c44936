using UnityEngine;

/// <summary>
/// A sweet worth one coin of the level total, collected when the ball enters it.
/// </summary>
[System.Serializable]
public class BonBon : MonoBehaviour {
	public void OnTriggerEnter (Collider other) {
		if (other.GetComponent (typeof(Ball)) != null) {
			GameManager.singleton.StartCoroutine (GameManager.singleton.CollectPickup (PickupType.Coin));
			Destroy (gameObject);
		}
	}
}
