/*
 * Handles a shootable object's damage, death effects, score and drops. Awake scales health and
 * score by PlayerManager's difficulty for hostile targets, and finds the HUD by the object name
 * _InGameUI. OnTriggerEnter is the entry point: player bullets reduce health and kill at zero or
 * below, shield contact kills with no drop, and a hostile touching the player hurts the player
 * unless shielded, then dies. Kill runs the effects in a fixed order, counts the kill and clears
 * alive, which makes every later trigger a no-op.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class Target : MonoBehaviour
{
    public enum Type { Friendly, Hostile }
    public bool boss;
    /// <summary>
    /// Set false by Kill, so contacts during the delayed destroy are ignored.
    /// </summary>
    public bool alive = true;

    [System.Serializable]
    public class BasicParameters
    {
        /// <summary>
        /// For hostile targets this is the inspector value multiplied by difficulty once Awake has
        /// run.
        /// </summary>
        public float health;
        public int score;
        public Type type;
        /// <summary>
        /// Passed to PlayerManager.DecreaseHealth when a hostile touches an unshielded player.
        /// </summary>
        public float collidingDamage;
    }

    [System.Serializable]
    public class Explosion
    {
        public bool doExplode = false;
        public List<GameObject> explosion;
        public bool enableForce = false;
        /// <summary>
        /// When null, DoExplosiveForce sets it to this transform and adds a random offset. The
        /// bullet overload overwrites it with the bullet's transform.
        /// </summary>
        public Transform explosionOrigin;
        public float explosiveForce;
        public float explosionRadius;
        public float torque;

        public AudioClip explosionSFX;
    }

    [System.Serializable]
    public class DestroyObject
    {
        public float delay;
        public bool enableGravity;
        public bool unparent;
        public bool setColor;
        public Color color;
    }

    [System.Serializable]
    public class DestroyComponentsInChilds
    {
        public bool delete;
        /// <summary>
        /// Component type names, looked up by string on this object and all of its children.
        /// </summary>
        public string[] component;
    }

    [System.Serializable]
    public class Collectibles
    {
        public bool doCollectibles;
        /// <summary>
        /// When true, the drop prefab comes from PickupManager instead of the collectibles array.
        /// </summary>
        public bool doPool;
        public GameObject[] collectibles;
    }

    [System.Serializable]
    public class ScorePopOut
    {
        /// <summary>
        /// The prefab must carry a PopOutScore component.
        /// </summary>
        public GameObject _3DScoreText;
        public bool doPopOut = true;
    }

    public BasicParameters basicParameters;
    public Explosion explosion;
    public DestroyObject destroyObject;
    public DestroyComponentsInChilds destroyComponents;
    public Collectibles collectibles;
    public ScorePopOut scorePopOut;

    public InGameGUI _inGameGUI;

    // Use this for initialization
    void Awake()
    {
        // Friendly targets keep their inspector health and score.
        if (basicParameters.type == Type.Hostile)
        {
            SetHealth();
            SetScore();
        }

        // Needs a scene object named "_InGameUI" with an InGameGUI component, which receives the
        // damage flash call.
        _inGameGUI = GameObject.Find("_InGameUI").GetComponent<InGameGUI>();
    }

    public float GetHealth()
    {
        return basicParameters.health;
    }

    /**
     * Set the health of the Target
     * The Target's health is bounced to Player's difficulty
     */
    public void SetHealth()
    {
        // Example: health 100 at difficulty 1.5 becomes 150. Each call multiplies again.
        float difficultyHealth = GetHealth() * PlayerManager.GetDifficulty();
        basicParameters.health = difficultyHealth;
    }

    /**
     * Do damage to Target
     */
    public void DoDamage(float damage)
    {
        // Health is not clamped and can go below zero.
        basicParameters.health -= damage;
    }

    /**
     * Spawn explosion object to Target position
     */
    public void DoExplosion()
    {
        if (explosion.doExplode)
        {
            if (explosion.explosion.Count > 0)
            {
                foreach (GameObject o in explosion.explosion)
                {
                    if (o != null)
                    {
                        GameObject e = (GameObject)Instantiate(o, transform.position, transform.rotation);
                        // Each spawned explosion is removed after 5 seconds.
                        Destroy(e, 5);
                    }
                }
            }

            PlaySFX(explosion.explosionSFX);
        }
    }

    /**
     * Add explosive force to Rigidbody Target
     */
    public void DoExplosiveForce()
    {
        if (explosion.doExplode)
        {
            Rigidbody rigidbody = GetComponent<Rigidbody>();
            if (rigidbody != null && explosion.enableForce)
            {
                Vector3 random = Vector3.zero;
                if (explosion.explosionOrigin == null)
                {
                    // Once the origin is stored it is no longer null, so later calls use no random
                    // offset.
                    explosion.explosionOrigin = transform;

                    float randomRange = 10.0f;

                    //Randomize explosion force
                    float randomX = Random.Range(-randomRange, randomRange);
                    float randomY = Random.Range(-randomRange, randomRange);
                    float randomZ = Random.Range(-randomRange, randomRange);
                    
                    random = new Vector3(randomX, randomY, randomZ);
                }
                rigidbody.AddExplosionForce(explosion.explosiveForce, explosion.explosionOrigin.position + random, explosion.explosionRadius);
            }
        }
    }

    /**
     * Add explosive force to Rigidbody Target
     */
    public void DoExplosiveForce(Collider col)
    {
        if (explosion.doExplode)
        {
            Rigidbody rigidbody = GetComponent<Rigidbody>();
            if (rigidbody != null && explosion.enableForce)
            {
                float explosiveForce = explosion.explosiveForce;
              
                //Get Bullet's explosive force from Player's Upgrades
                explosiveForce = explosiveForce + col.GetComponent<Bullet>().explosiveForce;
                explosion.explosionOrigin = col.transform;

                rigidbody.AddExplosionForce(explosiveForce, explosion.explosionOrigin.position, explosion.explosionRadius);
            }
        }
    }

    /**
     * Add explosive torque to rigidbody Target
     */
    public void DoTorque()
    {
        if(explosion.doExplode)
        {
            Rigidbody rigidbody = GetComponent<Rigidbody>();
            if(rigidbody != null && explosion.enableForce)
            {
                // The integer Random.Range excludes its upper bound, so n is 0 or 1, mapped to a
                // spin of -1 or +1.
                int n = Random.Range(0, 2);
                if(n == 0)
                {
                    n = -1;
                }
                else
                {
                    n = 1;
                }
                rigidbody.AddRelativeTorque(Vector3.forward * explosion.torque * n);
            }
        }
    }

    /**
     * Destroy Target object
     */
    public void DoDestroy()
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        // Destruction is only scheduled when a Rigidbody exists, which RequireComponent normally
        // ensures.
        if (rigidbody != null)
        {
            if (destroyObject.enableGravity)
            {
                rigidbody.useGravity = true;
                rigidbody.isKinematic = false;
            }
            if (destroyObject.unparent)
            {
                transform.SetParent(null);
            }
            // The delay keeps the falling, colored body visible before removal.
            Destroy(this.gameObject, destroyObject.delay);
        }

        // This object is only destroyed after the delay, so this prunes entries that were
        // destroyed earlier.
        TargetsManager.RemoveNullTargets();
    }

    /**
     * Spawn collectible object to Target position
     */
    public void DoCollectibles()
    {
        if (collectibles.doCollectibles)
        {
            Vector3 pos = transform.position;
            // Drops appear 10 units further along z than the target.
            pos.z = pos.z + 10;

            if (collectibles.doPool)
            {
                GameObject pickupManager = GameObject.Find("_PickupManager");
                GameObject pickup = pickupManager.GetComponent<PickupManager>().GetPickup();
                // If the pool returns null, nothing is dropped.
                if (pickup != null)
                {
                    GameObject c = (GameObject)Instantiate(pickup, pos, transform.rotation);
                    Destroy(c, 5);
                }
            }
            else
            {
                //Select random collectibles from List
                int n = Random.Range(0, collectibles.collectibles.Length);
                GameObject c = (GameObject)Instantiate(collectibles.collectibles[n], pos, transform.rotation);
                // Drops disappear after 5 seconds if not collected.
                Destroy(c, 5);
            }
        }
    }

    /**
     * Set Target Color to explode
     */
    public void DoSetColor()
    {
        if (destroyObject.setColor)
        {
            Renderer renderer = GetComponent<Renderer>();
            if (renderer != null)
            {
                // Reading renderer.material gives this renderer its own material copy, so other
                // targets keep their color.
                renderer.material.color = destroyObject.color;
            }
        }
    }

    /**
     * Delete component from target
     */
    public void DoDeleteScripts()
    {
        if (destroyComponents.delete)
        {
            // GetComponentsInChildren includes this object itself, so the listed components are
            // removed here too.
            for (int i = 0; i < destroyComponents.component.Length; i++)
            {
                Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform child in allChildren)
                {
                    string cName = destroyComponents.component[i];
                    var c = child.GetComponent(cName);
                    if (c != null)
                    {
                        Destroy(c);
                    }
                }
            }
        }
    }

    /**
     * Set score of Target
     * Used to Select difficulty
     */
    private void SetScore()
    {
        // The result is truncated. Example: score 25 at difficulty 1.5 gives 37.
        int difficultyScore = (int)(basicParameters.score * PlayerManager.GetDifficulty());
        basicParameters.score = difficultyScore;
    }

    /**
     * Add score to Player's global score
     */
    public void AddScore()
    {
        PlayerManager.AddScore(basicParameters.score);
    }

    /**
     * Pop out score above the Target
     */
    public void DoScorePopOut()
    {
        if(scorePopOut.doPopOut && scorePopOut._3DScoreText != null)
        {
            GameObject plusScore = (GameObject)Instantiate(scorePopOut._3DScoreText, transform.position, Quaternion.identity);
            // Example: a score of 37 shows "+37 Pts".
            plusScore.GetComponent<PopOutScore>().SetText("+" + basicParameters.score + " Pts");
            plusScore.name = "Score " + basicParameters.score + " Pts";
        }
    }

    /**
     * Play Sound FX
     */
    public void PlaySFX(AudioClip clip)
    {
        if (clip != null)
        {
            // Each clip gets its own AudioSource, which is removed after the clip's length, so
            // overlapping sounds do not cut each other off.
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.Play();
            Destroy(audioSource, clip.length);
        }
    }

    /**
     * Called when the Target is destroyed 
     */
    public void Kill()
    {
        // DoDestroy only schedules removal, so the later drop and cleanup steps still run on a
        // live object.
        DoSetColor();
        DoExplosion();
        DoExplosiveForce();
        DoTorque();
        DoDestroy();
        DoCollectibles();
        DoDeleteScripts();
        
        //Add kill count to Player Manager
        PlayerManager.AddKills(1);
        alive = false;
    }

    /**
     * Kill the Target with Collision Detection
     */
    public void Kill(Collider col)
    {
        DoSetColor();
        DoExplosion();
        DoExplosiveForce(col);
        DoTorque();
        DoDestroy();
        DoCollectibles();
        DoDeleteScripts();

        //Add kill count to Player Manager
        PlayerManager.AddKills(1);
        alive = false;
    }

    /**
     * Called when Target Collides with other Colliders
     */
    public void OnTriggerEnter(Collider col)
    {
        // Only objects tagged "Target" react, and only while alive.
        if (alive && gameObject.CompareTag("Target"))
        {
            //If the other collision is Bullet of Player
            //and the other is Hostile
            if (col.CompareTag("Bullet"))
            {
                Bullet bullet = col.GetComponent<Bullet>();
                if (bullet.bulletType == Bullet.BulletType.Player)
                {
                    // Damage applies only while health is positive, but the next check still kills
                    // a target already at zero.
                    if (GetHealth() > 0)
                    {
                        float dmg = bullet.damage;
                        DoDamage(dmg);
                    }

                    //If Targets health is 0
                    //Kill, Add score to player manager
                    //And Pop out Score
                    if (GetHealth() <= 0)
                    {
                        AddScore();
                        DoScorePopOut();
                        Kill(col);
                    }
                }
            }
            else if (col.CompareTag("Shield"))
            {
                //If Shield triggers the target
                //Kill the target, Add score to player manager
                //And Pop out Score
                AddScore();
                DoScorePopOut();
                // Turning drops off before Kill means shield kills give no pickup. The flag stays
                // off afterwards.
                collectibles.doCollectibles = false;
                Kill();
            }
            //If the other collision is Player 
            //and Target is a Hostile
            //and Target Health is > 0
            //Kill the target
            else if (col.CompareTag("Player") && basicParameters.type == Type.Hostile)
            {
                if (!PlayerManager.GetShieldStatus())
                {
                    PlayerManager.DecreaseHealth(basicParameters.collidingDamage);
                    _inGameGUI.doDamage();
                }

                // A target whose health is already zero or below is not killed by touching the
                // player.
                if (GetHealth() > 0)
                {
                    collectibles.doCollectibles = false;
                    Kill();
                }
            }
        }
    }
}
