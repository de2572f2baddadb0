using UnityEngine;
using UnityEngine.UI;

public class UIDamage : MonoBehaviour {
	public Image	_image;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha falls by 0.2 per second, so a fully opaque image fades out in 5 seconds before the
		// object is destroyed.
		Color color = _image.color;
		if(color.a > 0) {
			color.a -= Time.deltaTime * 0.2f;
			_image.color = color;
		} else {
			Destroy(gameObject);
		}
	}
}
