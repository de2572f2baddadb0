using UnityEngine;

/// <summary>
/// Flies forward at its speed and is destroyed after its lifetime. bulletType tells whose it is.
/// </summary>
public class Bullet : MonoBehaviour {

	public enum BulletType {Player, Hostile}
	public BulletType bulletType;
	public float damage;
	public float explosiveForce;
	public float speed;
	public float lifeTime;

	void Start () {
		Destroy(gameObject, lifeTime);
	}

	void Update () {
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	public void PlaySFX(AudioClip clip) {
		if (clip != null) {
			AudioSource src = gameObject.AddComponent<AudioSource>();
			src.clip = clip;
			src.Play();
			Destroy(src, clip.length);
		}
	}
}
