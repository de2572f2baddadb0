/*
 * Each physics step, walks the active touches and logs each one's position as a fraction of screen
 * size; touches in the lower-right area are skipped, and the rest have their frame movement scaled
 * by 3.5.
 */
using UnityEngine;

public class TouchID : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	    float moveHorizontal 	= 0.0f;
		float moveVertical 		= 0.0f;

		Touch[] touch = Input.touches;
		if(Input.touchCount > 0) {
			for(int i = 0; i < Input.touchCount; i++) {
				Debug.Log ("finger id:" + touch[i].fingerId);
				moveHorizontal = Input.touches[i].position.x;
				moveVertical = Input.touches[i].position.y;
				Debug.Log ("x: " + (moveHorizontal / Screen.width));
				Debug.Log ("y: " + (moveVertical / Screen.height));

				// For example, on a 1000 by 800 screen, a touch at (800, 300) gives 0.8 and 0.375,
				// so it counts as a button touch.
				if((Input.touches[i].position.x / Screen.width) > 0.7) {
					if((Input.touches[i].position.y / Screen.height) < 0.5) {
						Debug.Log ("buttons");
						continue;
					}
				}
				Debug.Log ("direction");
				moveHorizontal = Input.touches[i].deltaPosition.x * 3.5f;
				moveVertical   = Input.touches[i].deltaPosition.y * 3.5f;
			}//end for
		}
	}

	void Update () {
	
	}
}
