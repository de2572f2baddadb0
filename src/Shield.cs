/*
 * Opens a shield door on a timer, releases minions and closes again. After shieldInterval the door
 * turns on X every frame while minionInterval counts down, then during minionDuration a random
 * minion spawns each minionRate seconds and is registered with TargetsManager. Once minionDuration
 * and enableShieldDelay run out, the door tweens back to its starting angle and every timer is
 * restored from the copies taken in Start.
 */
using UnityEngine;

public class Shield : MonoBehaviour {
	GameObject laser;
	
	public AudioClip shieldAudio;
	public AudioClip laserAudio;
	public AudioClip minionAudio;
	public float shieldInterval;
	public float minionInterval;
	public float minionDuration;
	public float minionRate;
	public float enableShieldDelay;
	public float doorSpeed;
	public Transform minionSpawnPosition;
	public GameObject[] minions;
	float originalShieldInterval;
	float originalMinionInterval;
	float originalMinionDuration;
	float originalMinionRate;
	float originalShieldDelay;
	Vector3 originalDoorAngle;
	
	GameObject tempMinion;
	// Use this for initialization
	
	void Start () {
		originalShieldInterval = shieldInterval;
		originalMinionInterval = minionInterval;
		originalMinionDuration = minionDuration;
		originalMinionRate = minionRate;
		originalShieldDelay = enableShieldDelay;
		originalDoorAngle = transform.rotation.eulerAngles;
		
		// minions must hold at least one prefab: with an empty array Random.Range(0, 0) returns 0
		// and the indexing throws.
		int i = Random.Range(0, minions.Length);
		var minion = minions[i];
		tempMinion = (GameObject)Instantiate(minion, new Vector3(0,1000,0), Quaternion.identity);
		tempMinion.name = "Minion";
		
	}
	
	// Update is called once per frame
	void Update () {
		if (shieldInterval > 0) { 
			shieldInterval -= Time.deltaTime;
		}
		
		if (shieldInterval <= 0) { 
			Vector3 shieldAngle = transform.rotation.eulerAngles;
			// The door turns 90 degrees per second for as long as shieldInterval stays at or below
			// zero, through the spawning and delay phases.
			shieldAngle.x = transform.rotation.eulerAngles.x - 90*Time.deltaTime;
			#region SHIELD
			transform.eulerAngles = shieldAngle;
			#endregion
			
			if (minionInterval > 0) {
				minionInterval -= Time.deltaTime;
			}
			
			if (minionInterval <= 0) {
				if (minionDuration > 0) {
					minionRate -= Time.deltaTime;
					if (minionRate < 0) {
						int i = Random.Range(0, minions.Length);
				        var minion = minions[i];
						GameObject go = (GameObject)Instantiate(minion, minionSpawnPosition.position, minionSpawnPosition.rotation);
						TargetsManager.AddTarget(go);
						minionRate = originalMinionRate;
						// Each spawn adds its own AudioSource, removed after 3 s, so overlapping
						// spawn sounds do not cut each other off.
						AudioSource src = gameObject.AddComponent<AudioSource>();
						src.clip = (minionAudio);
						src.Play();
						Destroy(src, 3f);
					}
					minionDuration -= Time.deltaTime;
				}
				
				if (minionDuration <= 0) {
					// The else branch runs on the first frame after the delay reaches zero;
					// because it refills every timer, it fires once per cycle.
					if (enableShieldDelay > 0) {
						enableShieldDelay -= Time.deltaTime;
					}
					
					else {
						// doorSpeed is the tween's length in seconds, not a rate.
						LeanTween.rotate(this.gameObject, originalDoorAngle, doorSpeed);
						minionDuration = originalMinionDuration;
						minionInterval = originalMinionInterval;
						shieldInterval = originalShieldInterval;
						enableShieldDelay = originalShieldDelay;
						AudioSource src = gameObject.AddComponent<AudioSource>();
						src.clip = (shieldAudio);
						src.Play();
						Destroy(src, 2f);
					}
				}
			}
			
			
		}
	}
}
