using UnityEngine;

public class homing : MonoBehaviour {

	public GameObject target;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// It moves forward at 3 units per second and never reads target.
		transform.Translate(Vector3.forward * Time.deltaTime * 3.0f);
	}
}
