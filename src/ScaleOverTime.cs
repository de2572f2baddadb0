/*
 * Grows this object's local scale every physics step: x and z by 3%, y by 2%, each capped at 30.
 */
using UnityEngine;

public class ScaleOverTime : MonoBehaviour {

	void Start () {
	
	}
	
	void FixedUpdate()
	{
		Vector3 result = transform.localScale;
		result.x = Mathf.Clamp(result.x *= 1.03f, result.x, 30.0f);
		result.z = Mathf.Clamp(result.z *= 1.03f, result.z, 30.0f);
		result.y = Mathf.Clamp(result.y *= 1.02f, result.y, 30.0f);
		transform.localScale = result;
	}
}
