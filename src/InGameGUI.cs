/*
 * Runs the in-game HUD, refreshing it each frame from PlayerManager: health and shield sliders,
 * score, coins, distance, fire buttons for each weapon level, the shield button and the power-up
 * fill. It also spawns the damage flash and opens or closes the pause menu by setting the time
 * scale. Start caches the player's parent, which PowerUpTimer reads every frame, so the player
 * must exist when this HUD starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameGUI : MonoBehaviour
{
    public GameObject panelMenu;
    public Slider playerHealth;
    public Slider playerShield;
    public Text playerScore;
    public Text playerCoins;
    public Text playerDistance;
    public Text playerBestDistance;
    public Image powerUp;
    public GameObject fire1;
    public GameObject fire2;
    public GameObject fire3;
    public GameObject slowMoButton;
    public GameObject shieldButton;
    public GameObject _damageUI;
    public Canvas _playerCanvas;
    public UIManagerAlerts _uiManagerAlerts;

    private Transform playerParent;

    void Start()
    {
        // The parent carries the UpgradeManager that PowerUpTimer uses.
        playerParent = PlayerManager.GetPlayer().parent.transform;

        if (PlayerManager.GetShieldLvl() == 0)
        {
            // Only the slider component is disabled here. Update separately shows or hides the
            // slider's GameObject by shield level.
            playerShield.enabled = false;
        }
        else
        {
            playerShield.maxValue = PlayerManager.GetMaxShield();
            playerShield.value = PlayerManager.GetShield();
            playerShield.enabled = true;
        }

        playerScore.text = "0";
        playerCoins.text = "0";
        powerUp.fillAmount = 0.0f;

        refreshTotalDistance();
    }

    /// <summary>
    /// "#,#" leaves 0 blank, so zero or negative values are shown as "0".
    /// </summary>
    void refreshTotalDistance()
    {
        float totalDistance = PlayerManager.LoadDistance();
        playerBestDistance.text = totalDistance.ToString("#,#");
        if (totalDistance <= 0)
        {
            playerBestDistance.text = "0";
        }
    }

    void Update()
    {
        // All label updates depend on the health slider being assigned.
        if (playerHealth != null)
        {
            playerHealth.maxValue = PlayerManager.GetMaxHealth();
            playerHealth.value = PlayerManager.GetHealth();

            playerShield.maxValue = PlayerManager.GetMaxShield();

            // The value only follows the shield while the component is enabled, and Start sets
            // that flag.
            if (playerShield.enabled)
            {
                playerShield.value = PlayerManager.GetShield();
            }

            playerScore.text = PlayerManager.GetScore().ToString();
            playerCoins.text = PlayerManager.GetCoins().ToString();
            // "#,0.##" shows at most two decimals, for example 1234.5 as "1,234.5".
            playerDistance.text = PlayerManager.GetPlayerDistance().ToString("#,0.##");
        }

        if(PlayerManager.GetShieldLvl() > 0)
        {
            shieldButton.SetActive(true);
            playerShield.gameObject.SetActive(true);
        }
        else
        {
            shieldButton.SetActive(false);
            playerShield.gameObject.SetActive(false);
        }

        SetFireButtons();
        PowerUpTimer();
    }

    /**
     * Instantiate damage flash on canvas
     */
    public void doDamage()
    {
        // worldPositionStays is false, so the flash keeps its own UI layout relative to the
        // canvas.
        GameObject _screenDmgUI = Instantiate(_damageUI);
        _screenDmgUI.transform.SetParent(_playerCanvas.transform, false);
    }

    /**
     * Timer of Power Up Button
     */
    public void PowerUpTimer()
    {
        UpgradeManager upgradeManager = playerParent.GetComponent<UpgradeManager>();
        if (upgradeManager.GetMaxUpgradeStatus())
        {
            powerUp.gameObject.SetActive(true);
            // The upgrade timer advances only through this per-frame call. The fill is GetTimer
            // over GetOriginalTimer, for example 3 / 6 gives 0.5.
            upgradeManager.TimerCount();
            powerUp.fillAmount = upgradeManager.GetTimer() / upgradeManager.GetOriginalTimer();
        }
        else
        {
            powerUp.gameObject.SetActive(false);
        }
    }

    /**
     * Control fire Buttons according to current weapons level
     */
    public void SetFireButtons()
    {
        if (PlayerManager.GetWeaponALvl() > 0)
        {
            fire1.SetActive(true);
        }
        else
        {
            fire1.SetActive(false);
        }

        if (PlayerManager.GetWeaponBLvl() > 0)
        {
            fire2.SetActive(true);
        }
        else
        {
            fire2.SetActive(false);
        }

        if (PlayerManager.GetWeaponCLvl() > 0)
        {
            fire3.SetActive(true);
        }
        else
        {
            fire3.SetActive(false);
        }
    }

    /**
     * Enable and Disable buttons
     */
    public void EnableButtonInteraction(GameObject button)
    {
        // Each call flips the current state, so paired calls restore it.
        button.GetComponent<Button>().interactable = !button.GetComponent<Button>().interactable;
    }

    /**
     * Show Menu Confirm Dialog and pause the game
     */
    public void showMenuConfirm()
    {
        panelMenu.SetActive(true);
        // A time scale of 0 freezes gameplay until hideMenuConfirm sets it back to 1.
        Time.timeScale = 0.0f;
    }

    /**
     * Hide Menu Confirm Dialog and resumegame
     */
    public void hideMenuConfirm()
    {
        panelMenu.SetActive(false);
        Time.timeScale = 1.0f;
    }
}
