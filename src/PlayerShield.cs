/*
 * A shield on the player that the A key raises while health is above zero. Each physics step it
 * spins and drains while raised, lowers itself once the shield value or its timer runs out, and
 * refills one point per recharge interval while lowered. The shield amount, maximum, level and
 * on/off state live in PlayerManager, while this component keeps the active timer and the recharge
 * countdown. While raised, hits from hostile bullets cost 1 point and hostile targets cost 5.
 */
using UnityEngine;

public class PlayerShield : MonoBehaviour
{
    public float scaleFactor;

    /// <summary>
    /// Seconds the shield may stay up; it starts at the maximum shield value, so a maximum of 10
    /// allows at most 10 seconds.
    /// </summary>
    private float shieldTimer;
    private float oriShieldTimer;
    public float shieldRechargeRate;
    private float oriShieldRechargeRate;
    private float oriShield;

    public AudioClip activateSFX;
    public AudioClip deactivateSFX;
    public AudioClip hitSFX;

    private bool doDeactivate = true;

    void Start()
    {
        SetShield();
    }

    void FixedUpdate()
    {
        if (PlayerManager.GetHealth() > 0)
        {
            if (Input.GetKey(KeyCode.A))
            {
                ActivateShield();
            }

            SpinShield();
            DeactivateShield();
            RechargeShield();
        }
    }

    public void SetShield()
    {
        PlayerManager.SetShieldActive(false);
        oriShield = PlayerManager.GetMaxShield();
        shieldTimer = oriShield;
        oriShieldTimer = shieldTimer;
        // Scales the field in place, so each call multiplies whatever the previous call left.
        // Example: a rate of 2 at shield level 3 gives 6 seconds between one-point refills.
        shieldRechargeRate = shieldRechargeRate * PlayerManager.GetShieldLvl();
        oriShieldRechargeRate = shieldRechargeRate;
    }

    void OnTriggerEnter(Collider col)
    {
        if (PlayerManager.GetShieldStatus())
        {
            if (col.CompareTag("Bullet"))
            {
                Bullet bullet = col.GetComponent<Bullet>();
                // Friendly bullets still play the hit sound, but they are not destroyed and cost
                // nothing.
                if (bullet.bulletType == Bullet.BulletType.Hostile)
                {
                    float decreaseShieldRate = 1;
                    PlayerManager.DecreaseShield(decreaseShieldRate);
                    Destroy(col.gameObject);
                }
                PlaySFX(hitSFX);
            }
            else if (col.CompareTag("Target"))
            {
                Target target = col.GetComponent<Target>();
                if (target.basicParameters.type == Target.Type.Hostile)
                {
                    float decreaseShieldRate = 5;
                    PlayerManager.DecreaseShield(decreaseShieldRate);
                }
                PlaySFX(hitSFX);
            }
        }
    }

    void SpinShield()
    {
        if (PlayerManager.GetShieldStatus() && shieldTimer > 0)
        {
            transform.Rotate(new Vector3(2.5f, 2.5f, 2.5f));
            shieldTimer -= Time.deltaTime;
            // Besides the timer, the shield value itself loses deltaTime each step, so active time
            // also empties the shield.
            PlayerManager.DecreaseShield(Time.deltaTime);

            float activationTime = 0.007f;
            // The lerp factor shrinks as the maximum timer grows, so a longer shield shifts its
            // red tint more slowly.
            activationTime = activationTime / oriShieldTimer;

            try
            {
                Color col = GetComponent<MeshRenderer>().material.color;
                col.r = Mathf.Lerp(col.r, 255, activationTime * Time.deltaTime);
                GetComponent<MeshRenderer>().material.color = col;
            }
            catch (UnityException e)
            {
                Debug.Log("Material has no color - " + e.Message);
            }
        }
    }

    public void ActivateShield()
    {
        // The shield must be at least 90 percent full and not already up. Example: a maximum of 10
        // needs 9 or more.
        if (PlayerManager.GetShieldLvl() >= 0 && PlayerManager.GetShield() >= (0.9 * oriShield) && PlayerManager.GetShield() > 0 && !PlayerManager.GetShieldStatus())
        {
            Vector3 newScale = Vector3.one;
            newScale = newScale * scaleFactor;

            PlayerManager.SetShieldActive(true);
            LeanTween.scale(gameObject, newScale, 0.25f);

            Color col = GetComponent<MeshRenderer>().material.color;
            col.r = 0;
            GetComponent<MeshRenderer>().material.color = col;

            PlaySFX(activateSFX);

            doDeactivate = true;
        }
    }

    public void DeactivateShield()
    {
        if (doDeactivate)
        {
            // Either limit ends the shield. Zeroing the shield makes recharge start from empty,
            // and the timer is refilled for the next activation.
            if (PlayerManager.GetShield() <= 0 || shieldTimer <= 0)
            {
                Vector3 newScale = Vector3.zero;

                LeanTween.scale(gameObject, newScale, 0.25f);

                PlayerManager.SetShieldActive(false);
                PlayerManager.SetShield(0f);

                shieldTimer = oriShieldTimer;

                Color col = GetComponent<MeshRenderer>().material.color;
                col.r = 0;
                GetComponent<MeshRenderer>().material.color = col;

                PlaySFX(deactivateSFX);

                // The off sound and the reset run once, until ActivateShield sets the flag again.
                doDeactivate = false;
            }
        }
    }

    void RechargeShield()
    {
        if (!PlayerManager.GetShieldStatus())
        {
            // The countdown keeps falling while the shield is full, so the first point after a
            // loss is restored at once, and the rest follow one interval apart.
            shieldRechargeRate -= Time.deltaTime;
            if (shieldRechargeRate <= 0 && PlayerManager.GetShield() < oriShield)
            {
                PlayerManager.RestoreShield(1f);
                shieldRechargeRate = oriShieldRechargeRate;
            }
        }
    }

    void PlaySFX(AudioClip sfx)
    {
        if (sfx != null)
        {
            // Each clip gets its own AudioSource that is removed after the clip's length, so
            // overlapping hits play together.
            AudioSource audio = gameObject.AddComponent<AudioSource>();
            audio.clip = sfx;
            audio.Play();
            Destroy(audio, audio.clip.length);
        }
    }
}
