using UnityEngine;

/// <summary>
/// Hands out pickup prefabs for enemy drops. The chance sets how often a drop happens: Zero never,
/// Low one in four, Med one in two, High three in four, VeryHigh always.
/// </summary>
public class PickupManager : MonoBehaviour {

	public GameObject[] pickups;
	public Chance chance;

	public GameObject GetPickup() {
		if (Random.Range(0, 4) >= (int)chance) {
			return null;
		}
		return pickups[Random.Range(0, pickups.Length)];
	}
}
