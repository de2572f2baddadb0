/*
 * Reparents this object under _Boss and eases it toward the boss for about two seconds, then
 * follows the player's x and y while keeping its own z.
 */
using UnityEngine;

public class CarrierMovement : MonoBehaviour {

	private Transform player;
	private GameObject boss;
	private bool moveTowards = true;
	private float time = 2;

	// Use this for initialization
	void Start () {
		boss = GameObject.Find("_Boss");
		gameObject.transform.parent = boss.transform;
		player = PlayerManager.GetPlayer();
	}

	void FixedUpdate(){
		if (moveTowards) {
			if(time > 0){
				// Lerp with deltaTime times 2 closes a fixed fraction of the remaining gap each
				// step, so movement slows near the boss.
				transform.position = Vector3.Lerp(transform.position,boss.transform.position, Time.deltaTime * 2);
				time -= Time.deltaTime;
			}
			if(time <= 0){
				time = 3;
				moveTowards = false;
			}
		}else if(player != null){
			float x = player.position.x;
			float y = player.position.y;
			Vector3 targetPos = new Vector3(x,y,transform.position.z);
			transform.position = Vector3.Lerp(transform.position,targetPos, Time.deltaTime * 0.5f);
		}
	}
}
