using UnityEngine;

public class bulletCameraFacing : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The object turns to face directly away from the main camera, along the camera-to-object
		// line.
		Vector3 v = transform.position - Camera.main.transform.position;
		Quaternion rot = Quaternion.LookRotation(v);
		transform.rotation = rot;
	}
}
