using UnityEngine;

/// <summary>
/// The pop-out text of a coin pickup.
/// </summary>
public class PopOutCoin : PopOutScore {
}
