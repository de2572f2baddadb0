/*
 * Stores inspector-set boss data: health, explosion and smoke objects, and a fall-off flag.
 */
using UnityEngine;

public class BossAttributes : MonoBehaviour {

	public float health;
	public GameObject explosion;
	public GameObject smoke;
	public bool fallOff;
	public GameObject bossManager;
	private GameObject player;

}
