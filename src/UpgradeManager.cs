/*
 * Runs timed power-ups: temporary maximum upgrades, slow motion, and slow motion with
 * invincibility, with the Q, K and T keys triggering them in Update. SlowMo drops time to a
 * quarter speed, scales the physics step with it, zooms the camera, and restores everything after
 * the wait. SetMaxUpgrades saves the current levels, raises them to maximum, refreshes the visuals
 * and weapon fire rates, then restores them. timer and oriTimer expose the power-up length, and
 * the timer only runs down when TimerCount is called from outside.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// SetUpgrades fetches this component, so it must be on the same object.
/// </summary>
[RequireComponent(typeof(PlaneCustomVisual))]
public class UpgradeManager : MonoBehaviour
{
    private bool maxUpgrade;

    private float oriTimer;
    [HideInInspector]
    public float timer;
    [HideInInspector]
    public bool doSlowMo;

    void Start()
    {
        SetUpgrades();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Q))
        {
            MaxPower(10);
        }

        if (Input.GetKeyUp(KeyCode.K))
        {
            PickUps pickUps = new PickUps();
            pickUps.KillAll();
        }

        if (Input.GetKeyUp(KeyCode.T))
        {
            DoSlowMo(3);
        }
    }

    public void DoResume(float time)
    {
        // DoResume does not check doSlowMo, so it can overlap a running slow motion. The first one
        // to finish resets the time scale for both; each restores the normal physics step.
        StartCoroutine(SlowMo(time, true));
    }

    public void DoSlowMo(float time)
    {
        // Stops a second slow motion from stacking on a running one.
        if (!doSlowMo)
        {
            StartCoroutine(SlowMo(time, false));
        }
    }

    IEnumerator SlowMo(float time, bool invicibility)
    {
        InGameGUI _inGameUI = GameObject.Find("_InGameUI").GetComponent<InGameGUI>();
        GameObject _slowMoButton = _inGameUI.slowMoButton;

        if (invicibility)
        {
            PlayerManager.RestoreHealthMax();
            PlayerManager.SetInvincibility(true);
        }

        if (!invicibility)
        {
            _inGameUI.EnableButtonInteraction(_slowMoButton);
        }

        CameraSmoothZoom _cameraSmoothZoom = PlayerManager.GetPlayer().parent.transform.GetComponent<CameraSmoothZoom>();
        _cameraSmoothZoom.Zoom();

        // Inside a running slow motion the step is already scaled, so the normal one is saved.
        float originalFixedDeltaTime = doSlowMo ? Time.fixedDeltaTime / 0.25f : Time.fixedDeltaTime;
        Debug.Log(originalFixedDeltaTime);

        Time.timeScale = 0.25f;
        // Example: a step of 0.02 becomes 0.005, so physics still runs the same number of steps
        // per real second.
        Time.fixedDeltaTime = originalFixedDeltaTime * Time.timeScale;
        doSlowMo = true;

        // WaitForSeconds uses scaled time, so at a scale of 0.25 a 3-second wait lasts about 12
        // real seconds.
        yield return new WaitForSeconds(time);

        if (invicibility)
        {
            PlayerManager.RestoreHealthMax();
            PlayerManager.SetInvincibility(false);
        }

        _cameraSmoothZoom.UnZoom();

        Time.timeScale = 1f;
        Time.fixedDeltaTime = originalFixedDeltaTime;
        doSlowMo = false;
    }

    void SetUpgrades()
    {
        PlaneCustomVisual planeCustomVisual = GetComponent<PlaneCustomVisual>();
        planeCustomVisual.updateVisuals();
    }

    IEnumerator SetMaxUpgrades(float time)
    {
        // A MaxPower call during an active one does nothing; its coroutine exits at once.
        if (!GetMaxUpgradeStatus())
        {
            // The previous levels are held only in this coroutine, so they are restored after the
            // wait.
            int armorLvl = PlayerManager.GetArmorLvl();
            int weaponALvl = PlayerManager.GetWeaponALvl();
            int weaponBLvl = PlayerManager.GetWeaponBLvl();
            int weaponCLvl = PlayerManager.GetWeaponCLvl();

            PlayerManager.SetArmorLvl(PlayerManager.GetArmorMaxUpgradeLevel());
            PlayerManager.SetWeaponALvl(PlayerManager.GetWeaponAMaxUpgradeLevel());
            PlayerManager.SetWeaponBLvl(PlayerManager.GetWeaponBMaxUpgradeLevel());
            PlayerManager.SetWeaponCLvl(PlayerManager.GetWeaponCMaxUpgradeLevel());

            PlayerManager.RestoreHealthMax();

            SetUpgrades();
            SetWeaponsPower();

            SetMaxUpgradeStatus(true);

            oriTimer = time;
            timer = oriTimer;

            // Also scaled time, so slow motion stretches the maximum-upgrade period.
            yield return new WaitForSeconds(time);

            PlayerManager.SetArmorLvl(armorLvl);
            PlayerManager.SetWeaponALvl(weaponALvl);
            PlayerManager.SetWeaponBLvl(weaponBLvl);
            PlayerManager.SetWeaponCLvl(weaponCLvl);

            PlayerManager.RestoreHealthMax();

            SetUpgrades();
            SetWeaponsPower();

            SetMaxUpgradeStatus(false);
        }
    }

    void SetWeaponsPower()
    {
        // The result includes this object's own transform, and inactive children are skipped.
        Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform t in transforms)
        {
            Weapon weapon = t.GetComponent<Weapon>();

            if(weapon != null)
            {
                weapon.SetFireRate();
            }
        }
    }

    public void MaxPower(float time)
    {
        StartCoroutine(SetMaxUpgrades(time));
    }

    public bool GetMaxUpgradeStatus()
    {
        return maxUpgrade;
    }

    public void SetMaxUpgradeStatus(bool status)
    {
        maxUpgrade = status;
    }

    public void TimerCount()
    {
        // The timer stops once it drops below zero.
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
        }
    }

    public float GetTimer()
    {
        return timer;
    }

    public float GetOriginalTimer()
    {
        return oriTimer;
    }
}
