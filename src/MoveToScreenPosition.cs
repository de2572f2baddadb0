/*
 * Each frame pins the object to a viewport anchor clamped to 0–1, 10 units in front of the camera.
 */
using UnityEngine;

public class MoveToScreenPosition : MonoBehaviour {
	public Camera camera;
	public float xAnchor;
	public float yAnchor;
	void Update() {
		
		xAnchor = Mathf.Clamp(xAnchor, 0f, 1f);
		yAnchor = Mathf.Clamp(yAnchor, 0f, 1f);
		
		Vector3 anchor = new Vector3(xAnchor,yAnchor, 10f);
		
		transform.position = camera.ViewportToWorldPoint(anchor);
	}
}
