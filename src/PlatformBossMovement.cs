/*
 * Drives a boss platform parented to "_Boss" through a repeating cycle in FixedUpdate. While
 * rotationMoveInterval counts down it drifts to random XY offsets picked at random intervals and
 * eases back toward the boss when moveTowards is set. When the interval ends it disables each
 * turret's BossWeapon, moves to "_Center", turns turrets to their formation angles, then spins
 * pivotRotatePlatform and fires volleys from every shotPosition. After rotationMoveDuration it
 * restores its timers and platform angle, re-enables the turrets and calls their ResetTimer.
 */
using UnityEngine;

public class PlatformBossMovement : MonoBehaviour {
	[System.Serializable]
	public class MovementIntervalRange {
		public int min;
		public int max;
	}
	public MovementIntervalRange movementIntervalRange;
	
	[System.Serializable]
	public class TurretFormation{
		public GameObject turret;
		public float turretAngle; //use this for configuring which Y angle to rotate on shooting mode
		public Transform shotPosition;
	}
	
	public TurretFormation[] turretFormation;
	
	private bool inFormation; //turret inside TurretFormation class will rotate once, so only rotate once when we get inside
	private bool moveTowards = true; //move back to our parent
	/// <summary>
	/// Two-second windows for easing back to the boss and for the XY drift, each reset to 2 when it
	/// ends.
	/// </summary>
	private float time = 2f;
	private float timeLeftRight = 2f;
	private GameObject boss;
	private GameObject center;
	private bool randomVector;
	private Vector3 moveVector;
	private float randomInterval;
	private bool moveXY;

	public float rotationMoveInterval;
	public float rotationMoveDuration;
	public int platformRotationSpeed;
	public float moveToCenterDuration;

	public float warningDurationBeforeShoot;
	public float shootingDuration;
	public float fireRate;

	public GameObject pivotRotatePlatform;
	public GameObject bullet;

	//use to restart intervals of the vars above
	float originalRotationMoveInterval;
	float originalRotationMoveDuration;
	float originalMoveToCenterDuration;
	float originalWarningDuration;
	float originalFireRate;
	
	//use to lerp to original position post-shooting mode
	Vector3 originalPlatformAngle;
	
	// Use this for initialization
	void Start () {
		randomInterval = Random.Range(movementIntervalRange.min, movementIntervalRange.max+1);
		moveVector = Vector3.zero;
		randomVector = false;
		originalRotationMoveInterval = rotationMoveInterval;
		originalRotationMoveDuration = rotationMoveDuration;
		originalMoveToCenterDuration = moveToCenterDuration;
		originalWarningDuration = warningDurationBeforeShoot;
		originalFireRate = fireRate;
		originalPlatformAngle = pivotRotatePlatform.transform.localRotation.eulerAngles;
		boss = GameObject.Find("_Boss");
		// Reparenting under "_Boss" makes the localPosition targets in the XY drift offsets from
		// the boss.
		this.gameObject.transform.parent = boss.transform;
		center = GameObject.Find("_Center");
	}
	
	void FixedUpdate () {
		if (moveTowards) {
			if (time > 0) {
				// Lerp closes a fixed fraction per step; at a 0.02 s step that is 4% of the
				// remaining distance, repeated for 2 s.
				transform.position = Vector3.Lerp (transform.position, boss.transform.position, Time.deltaTime*2);
				time -= Time.deltaTime;
			}
			if (time <= 0) {
				time = 2f;
				moveTowards = false;
			}
		}
		
		if (moveXY) {
			if (timeLeftRight > 0) {
				transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3(moveVector.x, moveVector.y, transform.localPosition.z), Time.deltaTime*1);
				timeLeftRight -= Time.deltaTime;
			}
			if (timeLeftRight <= 0) {
				timeLeftRight = 2f;
				moveXY = false;
			}
		}
		
		//MOVE RANDOM
		#region
		if (rotationMoveInterval > 0) {
			rotationMoveInterval -= Time.deltaTime;
		
			if (randomInterval > 0) {
				randomInterval -= Time.deltaTime;
				// The flag arms a single new offset pick for when randomInterval runs out.
				if (!randomVector) {
					randomVector = true;
				}
			}
			if (randomInterval <= 0) {
				if (randomVector == true) {
					// Rolls are rejected until the value is at least 5 from zero, so each axis
					// lands in -10..-5 or 5..10; a roll of 3 is discarded.
					do {
						moveVector.x = Random.Range(-10f, 10f);
						}
					while (moveVector.x > -5 && moveVector.x < 5);
					do {
						moveVector.y = Random.Range(-10f, 10f);
						}
					while (moveVector.y > -5 && moveVector.y < 5);
					// The drift lerp keeps the current local z rather than reading moveVector.z.
					moveVector.z = transform.localPosition.z;
					randomVector = false;
					moveXY = true;
			}
				randomInterval = Random.Range(movementIntervalRange.min, movementIntervalRange.max+1);
			}
		}
		#endregion
		
		if (rotationMoveInterval <= 0) {
			// Turrets are disabled on every step of this phase so their own cycle stays stopped
			// while the platform fires.
			for (int x = 0; x < turretFormation.Length; x++){
			if (turretFormation[x].turret != null){
				turretFormation[x].turret.GetComponent<BossWeapon>().enabled = false;
			}
			}
			if (moveToCenterDuration > 0) {
				// MoveTowards advances at most 5 units per second and stops when
				// moveToCenterDuration ends, even short of the center.
				transform.position = Vector3.MoveTowards(transform.position, center.transform.position, Time.deltaTime*5);
				moveToCenterDuration -= Time.deltaTime;
				//MOVE TO CENTER //FORMATION
				#region
				if (!inFormation) { 
					for (int y = 0; y < turretFormation.Length; y++){
						if (turretFormation[y].turret != null){
							Vector3 platformAngle = turretFormation[y].turret.transform.localRotation.eulerAngles;
							// Only the local Y angle is replaced by turretAngle; X and Z keep
							// their current values while LeanTween eases over 1 s.
							platformAngle.y = turretFormation[y].turretAngle;
							LeanTween.rotateLocal(turretFormation[y].turret, platformAngle, 1f);
						}
					}
					inFormation = true;
				}
				#endregion
			}
			
			if (moveToCenterDuration <= 0) {
				if (rotationMoveDuration > 0) {
					// Spins platformRotationSpeed degrees per second about Y for the whole
					// duration, so the spin starts before the warning countdown ends and shooting
					// begins.
					pivotRotatePlatform.transform.Rotate(new Vector3(0, platformRotationSpeed * Time.deltaTime, 0));
					if (warningDurationBeforeShoot > 0) {
						warningDurationBeforeShoot -= Time.deltaTime;
					}
				
					if (warningDurationBeforeShoot <= 0) {
						fireRate -= Time.deltaTime;
						if (fireRate < 0) {
							// One shared timer drives every volley, and each volley fires one
							// bullet from every turret still present.
							for (int z = 0; z < turretFormation.Length; z++){
							if (turretFormation[z].turret != null){
								GameObject go = (GameObject)Instantiate(bullet, turretFormation[z].shotPosition.position, turretFormation[z].shotPosition.rotation);
								go.GetComponent<Bullet>().bulletType = Bullet.BulletType.Hostile;
								go.GetComponent<Bullet>().PlaySFX(go.GetComponent<AudioSource>().clip);
								fireRate = originalFireRate;
							}
							}
						}
					}
					rotationMoveDuration -= Time.deltaTime;
				}
				
				if (rotationMoveDuration <= 0) {
					// Starts the two-second ease back to the boss and tweens the pivot to the
					// angle captured in Start.
					moveTowards = true;
					LeanTween.rotateLocal(pivotRotatePlatform, originalPlatformAngle, 2f);
					//RESTORE ORIGINAL VALUES
					#region
					rotationMoveInterval = originalRotationMoveInterval;
					rotationMoveDuration = originalRotationMoveDuration;
					moveToCenterDuration = originalMoveToCenterDuration;
					warningDurationBeforeShoot = originalWarningDuration;
					inFormation = false;
					for (int z = 0; z < turretFormation.Length; z++){
					if (turretFormation[z].turret != null){
						turretFormation[z].turret.GetComponent<BossWeapon>().enabled = true;
						// Restarts each turret's own cycle from its full shotInterval.
						turretFormation[z].turret.GetComponent<BossWeapon>().ResetTimer();
					}
					}
					#endregion
				}
			}
		}
	}
}
