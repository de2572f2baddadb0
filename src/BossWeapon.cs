/*
 * Turns a turret toward the player and fires hostile bullets in a repeating cycle: wait
 * shotInterval, count down warningDuration, fire each time fireRate drops below zero for
 * shotDuration, wait delayAfterShoot, then ResetTimer restores the timers. Update consumes the
 * public timer fields as countdowns, so their configured values survive only in the original
 * copies taken in Start. ResetTimer is public, so outside code can restart the cycle from the
 * beginning.
 */
using UnityEngine;

public class BossWeapon : MonoBehaviour {
	Transform target;
	
	public GameObject bullet;
	Transform shotSpawn;
	public AudioClip aimingAudio;
	public float shotInterval;
	public float shotDuration;
	public float warningDuration;
	public float fireRate;
	public float turretRotationSpeed;
	public float delayAfterShoot;
	/// <summary>
	/// Configured values captured in Start, since Update counts the public fields down; ResetTimer
	/// copies them back.
	/// </summary>
	float originalShotInterval;
	float originalShotDuration;
	float originalWarningDuration;
	float originalFireRate;
	float originalDelayAfterShoot;
	
	float distance;
	public bool aim;
	public bool stopAimingWhenShot;
	/// <summary>
	/// Keeps the looping aiming audio from being added more than once per cycle; PlayAimingAudio
	/// clears it and ResetTimer sets it again.
	/// </summary>
	bool playOnce = true;
	
	BossAttributes bossAttri;
	// Use this for initialization
	void Start () {
		if (PlayerManager.GetHealth() > 0) {
			target = PlayerManager.GetPlayer();
		
			// Shots leave from a child named "_ShotSpawn" when present, otherwise from the turret
			// itself.
			shotSpawn = transform.Find("_ShotSpawn");
			if (shotSpawn == null)
				shotSpawn = transform;
		
			originalShotInterval = shotInterval;
			originalShotDuration = shotDuration;
			originalWarningDuration = warningDuration;
			originalFireRate = fireRate;
			originalDelayAfterShoot = delayAfterShoot;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerManager.GetHealth() > 0) {
		if (aim) {
			// With stopAimingWhenShot the turret tracks only while shotInterval is still counting,
			// so it holds its heading through warning and firing; otherwise it tracks every frame
			// that target is set.
			if (stopAimingWhenShot) {
				if (shotInterval > 0){
					Quaternion lookRotation = Quaternion.LookRotation(target.position - transform.position);
					// Lerp moves a fraction of the remaining angle each frame, e.g. speed 2 at 60
					// fps closes about 3% per frame, so turning eases out.
					transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * turretRotationSpeed);
				
					if (playOnce) {
						Debug.Log ("Play aiming audio");
						PlayAimingAudio();
					}
				}
			}
			else{
				if (target != null){
					Quaternion lookRotation = Quaternion.LookRotation(target.position - transform.position);
					transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * turretRotationSpeed);
				}
			}
		}
		
		if (shotInterval > 0) {
			shotInterval -= Time.deltaTime;
		}
		
		// Each later phase only counts once the one before it has reached zero or below.
		if (shotInterval <= 0) {
			if (warningDuration > 0) {
				warningDuration -= Time.deltaTime;
			}
			if (warningDuration <= 0) {
				if (shotDuration > 0) {
				    // fireRate is the gap between shots; with 0.5 and shotDuration 2, shots come
				    // roughly every half second, about three per burst. ResetTimer leaves fireRate
				    // alone, so its leftover carries into the next burst.
				    fireRate -= Time.deltaTime;
					if (fireRate < 0) {
						GameObject go = (GameObject)Instantiate(bullet, shotSpawn.position, shotSpawn.rotation);
						go.GetComponent<Bullet>().bulletType = Bullet.BulletType.Hostile;
						// The bullet is pointed straight at the player, whatever the turret's
						// current heading.
						go.transform.LookAt(target.position);
						PlaySFX(go);
				    	fireRate = originalFireRate;
				    }
					shotDuration -= Time.deltaTime;
				} 
				if (shotDuration <= 0) {
					if (delayAfterShoot > 0)
						delayAfterShoot -= Time.deltaTime;
					if (delayAfterShoot <= 0)
						ResetTimer();
						
				}
			}
		
		}
		}
	}
	
	/// <summary>
	/// The bullet's clip plays on a separate new object destroyed after the clip length, so the
	/// sound is not cut off with the bullet.
	/// </summary>
	void PlaySFX(GameObject go) {
		GameObject src = new GameObject();
		src.AddComponent<AudioSource>();
		src.GetComponent<AudioSource>().clip = (go.GetComponent<AudioSource>().clip);
		src.GetComponent<AudioSource>().volume = (go.GetComponent<AudioSource>().volume);
		src.GetComponent<AudioSource>().Play();
		Destroy(src, src.GetComponent<AudioSource>().clip.length);
	}
	
	void PlayAimingAudio() {
		AudioSource aim = gameObject.AddComponent<AudioSource>();
		aim.clip = (aimingAudio);
		aim.loop = true;
		aim.Play();
		// The loop is removed after originalShotInterval seconds, the length of the aiming phase.
		Destroy(aim, originalShotInterval);
		playOnce = false;
	}
	
	public void ResetTimer() {
		shotDuration = originalShotDuration;
		shotInterval = originalShotInterval;
		warningDuration = originalWarningDuration;
		delayAfterShoot = originalDelayAfterShoot;
		playOnce = true;
	}
}
