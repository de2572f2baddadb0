using UnityEngine;

/// <summary>
/// While enabled, every spawnInterval seconds it places one of its enemies spawnDistance ahead of
/// the player and registers it as a target.
/// </summary>
public class EnemySpawner : MonoBehaviour {

	public GameObject[] enemies;
	public float spawnInterval;
	public float spawnDistance;
	private float timer;

	void Update () {
		timer -= Time.deltaTime;
		Transform player = PlayerManager.GetPlayer();
		if (timer <= 0 && player != null) {
			timer = spawnInterval;
			int i = Random.Range(0, enemies.Length);
			GameObject go = (GameObject)Instantiate(enemies[i], player.position + Vector3.forward * spawnDistance, Quaternion.identity);
			TargetsManager.AddTarget(go);
		}
	}
}
