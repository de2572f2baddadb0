using UnityEngine;

public class CameraController : MonoBehaviour {

	public GameObject player;
	private Vector3 offset;

	// Use this for initialization
	void Start () {
		// The offset taken at start stays fixed, so the camera follows the player's position but
		// not its rotation.
		offset = transform.position - player.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// This runs in LateUpdate so the camera moves after the player has moved this frame.
		transform.position = player.transform.position + offset;
	}
}
