using UnityEngine;

/// <summary>
/// The pop-out text of a pickup other than a coin.
/// </summary>
public class PopOutPickup : PopOutScore {
}
