/// <summary>
/// What a Pickup gives; GameManager.CollectPickup switches on it.
/// </summary>
public enum PickupType {
	Coin, Live, Energy, SlowMo, LowGrav, HighGrav, Stick, Larger, Smaller, ShowPath, NewMaxEnergy
}
