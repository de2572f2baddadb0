using UnityEngine;

public class Coins : MonoBehaviour {

	public AudioClip coinPickupAudio;
	public float speed;
	private bool moveTowardsPlayer;
	public string targetName;
	private Transform target;
	private Vector3 initPos;


	// Use this for initialization
	void Start () {
		// Requires a parent; the coin's height is later clamped relative to the parent's starting
		// position.
		initPos = transform.parent.transform.position;
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(0,speed * Time.deltaTime,0);

		if(moveTowardsPlayer){
			// Flies toward the top-right screen corner, 10 units in front of the camera, at a fixed
			// 0.5 units per frame, not scaled by frame time.
			transform.position = Vector3.MoveTowards(transform.position,Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,10)),0.5f);
		}
		else{
			// Keeps y between the parent's start height and 100 units above it.
			transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y,initPos.y, initPos.y + 100), transform.position.z);
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			moveTowardsPlayer = true;

			LeanTween.scale(gameObject, transform.localScale * 0.5f,0.1f);
			// The coin is credited at once; destruction waits 0.25 s so the fly-away can play.
			Destroy (gameObject,.25f);
			PlayerManager.AddCoins(1);
		}
	}
}
