/*
 * Fires bullets from a cycling list of muzzles while fire is held through FireDown and FireUp.
 * fireRate is a countdown that SetFireRate resets to a cooldown that shrinks as the weapon level
 * rises. When the countdown reaches zero, a bullet spawns at the next muzzle with the player's
 * rotation, is turned toward the nearest target near the reticle if one is in range, and has its
 * sound copied to a temporary object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon : MonoBehaviour
{
    public Transform playerParent;

    private Transform _reticle3D;
    private List<GameObject> targetsList;
    private Transform bulletsList;

    public enum WeaponType
    {
        A, B, C
    }
    public WeaponType weaponType;

    [System.Serializable]
    public class WeaponRotation
    {
        public bool rotateWeapon;
        public float rotationSpeed;
    }

    public GameObject bullet;
    public float fireRate;
    private float oriFireRate;
    public GameObject[] muzzles;
    public WeaponRotation weaponRotation;

    private int index;

    [HideInInspector]
    public bool fire;

    void Awake()
    {
        // Keeps the inspector value before Start replaces fireRate with the level-scaled cooldown.
        oriFireRate = fireRate;
        SetReticle();
    }

    void Start()
    {
        SetFireRate();
    }

    void SetReticle()
    {
        GameObject reticleGO = GameObject.Find("Reticle3D");
        if (reticleGO != null)
        {
            _reticle3D = reticleGO.transform;
        }
        else
        {
            Debug.Log("Reticle not found.");
        }
    }

    public void FireDown()
    {
        fire = true;
    }

    public void FireUp()
    {
        fire = false;
    }

    void Update()
    {
        if (float.IsNaN(fireRate))
        {
            SetFireRate();
        }

        if (fireRate > 0)
        {
            // Dividing by timeScale counts real time, so slow motion does not slow firing.
            fireRate -= Time.deltaTime / Time.timeScale;
        }

        if (fire)
        {
            if (weaponRotation.rotateWeapon)
            {
                RotateWeapon();
            }

            if (fireRate <= 0)
            {
                SetFireRate();

                GameObject go = (GameObject)Instantiate(bullet, muzzles[index].transform.position, playerParent.rotation);

                PlaySFX(go);

                targetsList = TargetsManager.GetTargets();

                if (targetsList.Count > 0)
				{
					AutoAimTarget (go.transform);
				}


                go.transform.Rotate(GetBulletSpread());

                // The index cycles through the muzzles: with 3 muzzles it goes 0, 1, 2, 0.
                index++;

                if (index > muzzles.Length - 1)
                {
                    index = 0;
                }
            }
        }
    }

    void AutoAimTarget(Transform bullet)
    {
        Vector3 targetPos = Camera.main.WorldToScreenPoint(_reticle3D.position);

        // A screen-space search radius of 65 pixels around the reticle.
        float nearestAngle = 65;
        Transform nearestTarget = null;

        foreach (GameObject go in targetsList)
        {
            if (go != null)
            {
                Vector3 enemyPos = Camera.main.WorldToScreenPoint(go.transform.position);
                float distance = Vector3.Distance(enemyPos, targetPos);

                if (distance < nearestAngle)
                {
                    nearestAngle = distance;
                    nearestTarget = go.transform;
                }
            }
        }

        if (nearestTarget != null)
        {
            float distance = nearestTarget.position.z - this.transform.position.z;

            // The allowed range grows with level, 30 at level 1 and 60 at level 2, but the
            // 65-pixel search radius above still bounds it.
            float rangeMax = 30 * GetWeaponLevel();

            float rangeMin = 5;
            float rangeZ = 75;

            // The target must also be 5 to 75 world z units ahead of the weapon.
            if (nearestAngle <= rangeMax && distance >= rangeMin && distance <= rangeZ)
            {
                bullet.LookAt(nearestTarget.position);
            }
        }
    }

    public void SetFireRate()
    {
        // Example: a base rate of 0.5, a maximum level of 3 and a current level of 2 give 0.5 × (4
        // − 2) = 1 second.
        fireRate = oriFireRate * ((PlayerManager.GetWeaponAMaxUpgradeLevel() + 1) - GetWeaponLevel());
    }

    private Vector3 GetBulletSpread()
    {
        float spreadX = 0;
        float spreadY = 0;
        float randomX = Random.Range(-spreadX, spreadX);
        float randomY = Random.Range(-spreadY, spreadY);

        return new Vector3(randomX, randomY, 0);
    }

    private int GetWeaponLevel()
    {
        int weaponLvl = 1;

        if (weaponType == WeaponType.A)
        {
            weaponLvl = PlayerManager.GetWeaponALvl();
        }
        else if (weaponType == WeaponType.B)
        {
            weaponLvl = PlayerManager.GetWeaponBLvl();
        }
        else if (weaponType == WeaponType.C)
        {
            weaponLvl = PlayerManager.GetWeaponCLvl();
        }

        // Levels below 1 count as 1, so the range never drops to 0.
        if (weaponLvl < 1)
        {
            weaponLvl = 1;
        }

        return weaponLvl;
    }
    
    void RotateWeapon()
    {
        transform.Rotate(new Vector3(0, 720, 0) * Time.deltaTime * weaponRotation.rotationSpeed);
    }

    void PlaySFX(GameObject go)
    {
        GameObject sfx = new GameObject();

        sfx.AddComponent<AudioSource>();
        // The bullet prefab must carry an AudioSource. Its clip and volume are copied to a
        // separate object, so the sound keeps playing whatever happens to the bullet.
        sfx.GetComponent<AudioSource>().clip = go.GetComponent<AudioSource>().clip;
        sfx.GetComponent<AudioSource>().volume = go.GetComponent<AudioSource>().volume;
        sfx.GetComponent<AudioSource>().Play();
        Destroy(sfx, sfx.GetComponent<AudioSource>().clip.length);
    }
}
