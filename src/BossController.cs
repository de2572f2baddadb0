/*
 * Five seconds after SpawnBoss is called, spawns a random boss prefab at the object named
 * Instantiate and plays boss music on a temporary AudioSource.
 */
using UnityEngine;
using System.Collections;

public class BossController : MonoBehaviour {

	public GameObject[] bosses;
	public AudioClip bossMusicFX;
	private GameObject spawnPos;
	private GameObject spawnedBoss;

	// The boss that Spawning instantiated; null once it is destroyed.
	public GameObject GetSpawnedBoss {
		get { return spawnedBoss; }
	}

	// Use this for initialization
	void Start () {
		spawnPos = GameObject.Find("Instantiate");
	}

	public void SpawnBoss(){
		StartCoroutine("Spawning");
	}

	IEnumerator Spawning(){
		yield return new WaitForSeconds (5);
		// Integer Range excludes its maximum, so with three bosses r is 0 to 2.
		int r = Random.Range(0,bosses.Length );
		spawnedBoss = (GameObject)Instantiate(bosses[r],spawnPos.transform.position,spawnPos.transform.rotation);
		var audioSource = gameObject.AddComponent<AudioSource>();
	    audioSource.clip = bossMusicFX ;
	    audioSource.Play();
		// Removes the added AudioSource once the clip has finished.
		Destroy (audioSource,bossMusicFX .length );
	}
}
