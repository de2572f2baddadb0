using UnityEngine;

/// <summary>
/// Eases the main camera's field of view to zoom on Zoom() and back to where it began on UnZoom(),
/// in unscaled time so that it keeps its pace in slow motion.
/// </summary>
public class CameraSmoothZoom : MonoBehaviour {

	public float zoom;
	public float speed;
	private float originalFieldOfView;
	private float targetFieldOfView;

	void Start () {
		originalFieldOfView = Camera.main.fieldOfView;
		targetFieldOfView = originalFieldOfView;
	}

	void Update () {
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, targetFieldOfView, speed * Time.unscaledDeltaTime);
	}

	public void Zoom() {
		targetFieldOfView = zoom;
	}

	public void UnZoom() {
		targetFieldOfView = originalFieldOfView;
	}
}
