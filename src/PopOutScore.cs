using UnityEngine;

/// <summary>
/// Floating text over a kill or pickup; it removes itself after lifeTime seconds.
/// </summary>
public class PopOutScore : MonoBehaviour {

	public float lifeTime = 1f;

	void Start () {
		Destroy(gameObject, lifeTime);
	}

	public void SetText(string text) {
		GetComponent<TextMesh>().text = text;
	}
}
