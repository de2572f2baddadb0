/*
 * Links a ship object to the player state in PlayerManager. Health is copied from that shared
 * static value on start and on every physics step, and a game over is shown once it reaches zero.
 * Trigger contacts with bullets, targets and obstacles subtract from the shared health. The Kill
 * overloads run a fixed death sequence: tint, explosion prefabs, explosive force and torque,
 * delayed destruction, removal of listed objects and stripping of named components.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class Player : MonoBehaviour
{  
    [System.Serializable]
    public class BasicParameters
    {
        public float health;
    }
    [System.Serializable]
    public class Explosion
    {
        public bool doExplode;        
        public List<GameObject> explosion;
        public bool enableForce;
        public Transform explosionOrigin;
        public float explosiveForce;
        public float explosionRadius;
        public float torque;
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
        public string[] component;
    }
    [System.Serializable]
    public class DestroyOtherObjects
    {
        public bool delete;
        public GameObject[] go;        
    }
    
    public BasicParameters basicParameters;
    public Explosion explosion;
    public DestroyObject destroyObject;    
    public DestroyComponentsInChilds destroyComponents;    
    public DestroyOtherObjects destroyOtherObjects;

    
    /// <summary>
    /// Looked up by object name, and only when the loaded scene is not named MainMenu; there it
    /// stays unassigned.
    /// </summary>
    private InGameGUI _inGameGUI;

	void Start () 
    {
        basicParameters.health = PlayerManager.GetHealth();

        if (Application.loadedLevelName != "MainMenu")
        { 
            _inGameGUI = GameObject.Find("_InGameUI").GetComponent<InGameGUI>();
        }
	}

    void FixedUpdate()
    {
        // Only a copy. DoDamage changes PlayerManager at once, but GetHealth shows it only after
        // this line runs in the next physics step.
        basicParameters.health = PlayerManager.GetHealth();

        // Stays true on every step while health is at or below zero, so the game-over alert is
        // requested repeatedly, not once.
        if(GetHealth() <= 0)
        {
            _inGameGUI._uiManagerAlerts.GetComponent<UIManagerAlerts>().showGameOver();
        }
    }

    public float GetHealth()
    {
        return basicParameters.health;
    }
    public void DoDamage(float damage)
    {
        PlayerManager.DecreaseHealth(damage);
    }

    public void DoExplosion()
    {
        // Instantiate all the explosions passed to the script
        if (explosion.doExplode && explosion.explosion.Count > 0)
        {         
            foreach(GameObject explode in explosion.explosion)
            {
                if(explode != null)         
                { 
                    Instantiate(explode, transform.position, transform.rotation);         
                }
            }          
        }
    }
    public void DoExplosiveForce()
    {
        // Add force from the explosion and subject to distance
        if (explosion.doExplode)
        {            
            Rigidbody rig = GetComponent<Rigidbody>();
            if (rig != null && explosion.enableForce)
            {
                Vector3 offSet = Vector3.zero;
                // With no origin set, this object's transform is stored as the origin, and a
                // random offset of up to 10 on each axis is added. Later calls find the stored
                // origin and use no offset.
                if (explosion.explosionOrigin == null)
                {
                    explosion.explosionOrigin = transform;
                    // generate explosion offset
                    float range = 10f;
                    float offsetX = Random.Range(-range,range);
                    float offsetY = Random.Range(-range,range);
                    float offsetZ = Random.Range(-range, range);
                    
                    offSet = new Vector3(offsetX, offsetY, offsetZ);
                }
                // Force falls off with distance and is zero outside the radius. With radius 5, an
                // offset of (8, 0, 0) pushes nothing.
                rig.AddExplosionForce(explosion.explosiveForce, explosion.explosionOrigin.position + offSet, explosion.explosionRadius);
            }
        }
    }
    public void DoExplosiveForce(Collider col)
    {
        // Add force from the explosion, subject to distance and the bullet's own force
        if (explosion.doExplode)
        {
            Rigidbody rig = GetComponent<Rigidbody>();
            if (rig != null && explosion.enableForce)
            {                
                // The collider must carry a Bullet. A base force of 100 plus a bullet force of 50
                // gives 150.
                float totalForce = explosion.explosiveForce + col.GetComponent<Bullet>().explosiveForce;
                // Overwrites the stored origin with the bullet, so a later parameterless call
                // centers its force there.
                explosion.explosionOrigin = col.transform;
                rig.AddExplosionForce(totalForce, explosion.explosionOrigin.position, explosion.explosionRadius);
            }
        }
    }

    public void DoTorque()
    {
        // Add some random twists to it
        if (explosion.doExplode)
        {
            Rigidbody rig = GetComponent<Rigidbody>();
            if (rig != null && explosion.enableForce)
            {
                // The integer Range excludes its maximum, so this yields 0 or 1, mapped to a spin
                // of -1 or +1 around the local Z axis.
                int random = Random.Range(0, 2);
                if(random == 0)
                {
                    random = -1;
                }                
                else
                {
                    random = 1;
                }
                rig.AddRelativeTorque(Vector3.forward * explosion.torque * random);                
            }
        }
    }
    
    public void DoDestroy()
    {
        Rigidbody rig = GetComponent<Rigidbody>();
        if(rig != null)
        { 
            // Let the object fall
            if (destroyObject.enableGravity)
            {
                rig.useGravity = true;
                // Turning off isKinematic lets the physics engine move the body, so the gravity
                // set above takes effect.
                rig.isKinematic = false;                                
            }
        
            // Detach from the parent and destroy the object after the delay
            if(destroyObject.unparent)
            { 
                // Detaching stops a moving parent from carrying the debris during the delay.
                transform.SetParent(null);
            }
            Destroy(gameObject, destroyObject.delay);            
        }
        TargetsManager.RemoveNullTargets();
    }
    public void DoSetColor()
    {
        // Tint the object when it is destroyed
        if (destroyObject.setColor)
        {
            Renderer rend = GetComponent<Renderer>();
            if (rend != null)
            { 
                // Reading material gives this renderer its own copy, so objects sharing the
                // original material keep their color.
                rend.material.color = destroyObject.color;
            }
        }
    }
    // Delete the listed components in all children
    public void DoDeleteScripts()
    {
        if (destroyComponents.delete)
        {           
            // Names are matched against component type names on this object and every child it
            // finds; a name with no match is skipped.
            for(int i = 0; i < destroyComponents.component.Length; i++)
            { 
                Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform child in allChildren)
                {
                    string str = destroyComponents.component[i];
                    Component temp = child.GetComponent(str);                
                    if (temp)
                    {
                        Destroy(temp);
                    }       
                }
            }     
        }
    }
    // Destroy the other listed objects
    public void DoDestroyOtherObjects()
    {        
        if (destroyOtherObjects.delete)
        {            
            foreach(GameObject go in destroyOtherObjects.go)
            { 
                // Destroys the listed objects directly, not after destroyObject.delay.
                Destroy(go);
            }                            
        }
    }

    // Main kill function
    public void Kill()
    {
        // fix the texture first!
        DoSetColor();
        // Explosion prefabs spawn at the current pose before any force moves the object.
        DoExplosion();

        DoExplosiveForce();
        DoTorque();
        
        // Destroy is deferred by destroyObject.delay, so the force, torque and color applied
        // before it still act on the falling object. The components stripped afterwards are
        // removed earlier than the object.
        DoDestroy();
        DoDestroyOtherObjects();

        DoDeleteScripts();
    }

    public void Kill(Collider col)
    {
        // fix the texture first!
        DoSetColor();
        DoExplosion();

        // The only difference from Kill(): force is centered on the hitting collider and includes
        // its bullet force.
        DoExplosiveForce(col);
        DoTorque();

        DoDestroy();
        DoDestroyOtherObjects();

        DoDeleteScripts();
    }

    public void OnTriggerEnter(Collider col)
    {          
        // No need to continue if the player is invincible
        if(PlayerManager.GetInvincibility() == true)
        {
            // Returning first skips obstacle damage as well.
            return;
        }  
        // An active shield blocks bullet and target damage, but not the obstacle damage below.
        if (PlayerManager.GetShieldStatus() == false)
        {
            if (gameObject.CompareTag("Player"))
            {
                if (col.CompareTag("Bullet"))
                {
                    Bullet bullet = col.GetComponent<Bullet>();                    
                    // The health check uses the one-step-old copy, so a bullet on the same step as
                    // a lethal hit can still apply damage.
                    if (bullet.bulletType == Bullet.BulletType.Hostile && GetHealth() > 0f)
                    {                       
                        float damage = bullet.damage;
                        DoDamage(damage);
                        _inGameGUI.doDamage();
                    }
                }                
            }
            else if (col.CompareTag("Target"))
            {   // Get the target component and decrease the health from the player. no need to do this check on other things
                Target target = col.GetComponent<Target>();
                if (target.basicParameters.type == Target.Type.Hostile)
                {
                    // Any object with this script that is not tagged Player still lowers the
                    // shared player health here.
                    PlayerManager.DecreaseHealth(target.basicParameters.collidingDamage);
                }
            }
        }

        if(col.CompareTag("Obstacle"))
        {
            // Ten percent of maximum health: with armor level 2 the maximum is 200, so the hit
            // costs 20. Any object with this script takes it, whatever its tag.
            float damage = PlayerManager.GetMaxHealth() / 100f * 10f;
            DoDamage(damage);          
            _inGameGUI.doDamage();
        }
    }
}
