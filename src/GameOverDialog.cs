/*
 * Shows the end-of-run stats and lets the player restart, go to the menu, or pay coins to
 * continue. doGameOverStats freezes time and computes the distance reward, collected coins, kill
 * coins, their total and the new balance. It then starts a chain of iTween counts in which each
 * tween's onComplete method starts the next label's count. Restart, menu and continue each disable
 * the three buttons, animate the balance, and use a timer-only tween before an interstitial from
 * GoogleMobileAdsManager, whose callback loads a scene or resumes play. The other actions read
 * fields that doGameOverStats fills in, so it must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverDialog : MonoBehaviour
{
    //for restart
    public GameObject panelNotEnough;
    public Text textNotEnough;
    /// <summary>
    /// Price of a continue. checkCoins compares it with the balance saved before this run
    /// (playerOriginalCoins), not with the balance after this run's earnings.
    /// </summary>
    public int RestartCoin = 500;
    /// <summary>
    /// Activated and started with 6 when a paid continue resumes play.
    /// </summary>
    public countdownTimer _counteDownTimer;
    //end for restart

    public Text textDistance;
    public Text textDistanceReward;
    public Text textCollectedCoins;

    //enemyDestroyed
    public Text textEnemyDestroyed;
    public Text textEnemyDestroyedMoney;
    
    public Text textTotalCoins;
    public Text textPlayerCoins;
    public Button buttonMenu;
    public Button buttonContinue;
    public Button buttonRestart;

    /// <summary>
    /// Coins for distance: distance divided by 10, truncated to an int.
    /// </summary>
    private int distReward = 0;
    private int collectedCoins = 0;
    private int enemyDestroyed = 0;
    private int enemyDestroyedCoins = 0;
    /// <summary>
    /// Sum of distReward, collectedCoins and enemyDestroyedCoins.
    /// </summary>
    private int totalCoints = 0;
    /// <summary>
    /// Balance after this run: totalCoints plus playerOriginalCoins. Restart and menu save this
    /// value.
    /// </summary>
    private int playerCoins = 0;
    /// <summary>
    /// Balance loaded from PlayerManager when the stats open, before this run's earnings are added.
    /// </summary>
    private int playerOriginalCoins = 0;
    /// <summary>
    /// Seconds taken by each link of the stats count-up chain.
    /// </summary>
    public float scrollTime = 0.75f;

    // Use this for initialization
    void Start()
    {

    }

    public void restartGame(string levelName)
    {
        // With the buttons off, a second tap cannot start another tween chain and ad.
        buttonRestart.enabled = false;
        buttonContinue.enabled = false;
        buttonMenu.enabled = false;
        PlayerManager.resetSessionCoins();
        PlayerManager.resetSessionPoints();
        PlayerManager.resetSessionKills();
        PlayerManager.SaveDistance(PlayerManager.GetPlayerDistance());


        // ignoreTimeScale is needed because doGameOverStats set Time.timeScale to 0, and a scaled
        // tween would never advance.
        iTween.ValueTo(gameObject, iTween.Hash("from", playerOriginalCoins, "to", playerCoins, "time", 0.5f, "onupdatetarget", gameObject, "onupdate", "tweenPlayerTotal", "ignoreTimeScale", true, "easetype", iTween.EaseType.linear));
        
        // This tween only acts as a one-second timer. iTween finds onupdate and onComplete by
        // method name, so renaming dummyFunction or continueRestart breaks the chain.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onupdatetarget", gameObject, "ignoreTimeScale", true, "onupdate", "dummyFunction", "onComplete", "continueRestart", "easetype", iTween.EaseType.linear));
    }

    void continueRestart()
    {
        // The scene change is deferred until the ads manager calls
        // continurRestartAfterInterstitial.
        GoogleMobileAdsManager.ShowInterstitialWithCount(continurRestartAfterInterstitial);
        GoogleMobileAdsManager.admobCount++;

    }
    void continurRestartAfterInterstitial()
    {
        GoogleMobileAdsManager.resetCallBack();
        // Normal time and a 0.02 s fixed step are restored before the Main scene loads, because
        // Time settings persist across scene loads.
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02F;
        // The new balance (saved coins plus this run's earnings) is written only here, after the
        // ad.
        PlayerManager.SaveTotalCoins(playerCoins);
        Application.LoadLevel("Main");
    }

    /// <summary>
    /// Follows the same steps as restartGame, but the timer ends in continueMenu and the MainMenu
    /// scene.
    /// </summary>
    public void gotoMenu()
    {
        buttonRestart.enabled = false;
        buttonContinue.enabled = false;
        buttonMenu.enabled = false;
        PlayerManager.resetSessionCoins();
        PlayerManager.resetSessionPoints();
        PlayerManager.resetSessionKills();
        PlayerManager.SaveDistance(PlayerManager.GetPlayerDistance());

        iTween.ValueTo(gameObject, iTween.Hash("from", playerOriginalCoins, "to", playerCoins, "time", 0.5f, "onupdatetarget", gameObject, "onupdate", "tweenPlayerTotal", "ignoreTimeScale", true, "easetype", iTween.EaseType.linear));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onupdatetarget", gameObject, "ignoreTimeScale", true, "onupdate", "dummyFunction", "onComplete", "continueMenu", "easetype", iTween.EaseType.linear));

    }

    /// <summary>
    /// The "#,#" format turns 0 into an empty string, so zero is replaced by "$ 0". For example,
    /// 1234.6 shows as "$ 1,235".
    /// </summary>
    void tweenPlayerTotal(float newValue)
    {
        textPlayerCoins.text = "$ " + newValue.ToString("#,#");
        if (newValue == 0)
        {
            textPlayerCoins.text = "$ 0";
        }

    }

    void continueMenu()
    {
        GoogleMobileAdsManager.ShowInterstitialWithCount(continueMenuAfterInterstitial);
        GoogleMobileAdsManager.admobCount++;
    }
    void continueMenuAfterInterstitial()
    {
        GoogleMobileAdsManager.resetCallBack();
        Time.timeScale = 1.0f;
        // Unlike continueMenuNoSave, this saves the new balance before leaving.
        PlayerManager.SaveTotalCoins(playerCoins);
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Leaves for MainMenu with no ad and no save. Time scale is reset first because it persists
    /// across scene loads.
    /// </summary>
    public void continueMenuNoSave()
    {
        Time.timeScale = 1.0f;

        Application.LoadLevel("MainMenu");
    }


    public void continueGame()
    {
        // If the player can't afford a continue, checkCoins shows the shortfall panel and the
        // buttons stay enabled.
        if (!checkCoins())
        {
            return;
        }
        // As for restart and menu, a second tap cannot start another continue.
        buttonRestart.enabled = false;
        buttonContinue.enabled = false;
        buttonMenu.enabled = false;
        // Example: 800 saved and a price of 500 leave 300. This run's earnings are not added on
        // this path.
        int leftCoin = playerOriginalCoins - RestartCoin;
        Debug.Log("leftCoin: " + leftCoin);
        PlayerManager.SaveTotalCoins(leftCoin);
        Debug.Log(PlayerManager.LoadTotalCoins());
        iTween.ValueTo(gameObject, iTween.Hash("from", playerCoins, "to", leftCoin, "time", 0.5f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBacktextPlayerMoney", "ignoreTimeScale", true, "easetype", iTween.EaseType.linear));
        // Delay before continueStartGame; it roughly matches the 0.5 s balance tween.
        float waitTime = 0.75f;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", waitTime, "onupdatetarget", gameObject, "ignoreTimeScale", true, "onupdate", "dummyFunction", "onComplete", "continueStartGame", "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Receives the values of tweens used only as timers and ignores them.
    /// </summary>
    void dummyFunction(float value)
    {
    }

    void tweenOnUpdateCallBacktextPlayerMoney(int newValue)
    {
        textPlayerCoins.text = "$ " + newValue.ToString("#,#");
        if (newValue == 0)
        {
            textPlayerCoins.text = "$ 0";
        }
    }

    void continueStartGame()
    {
        GoogleMobileAdsManager.ShowInterstitialWithCount(continueStartGameAfterInterstitial);
        GoogleMobileAdsManager.admobCount++;
        // After showing an ad, the next interstitial is requested for a later game over.
        GoogleMobileAdsManager.RequestInterstitialWithCount();
    }
    /// <summary>
    /// Resumes the same run after the ad: it starts a 6-step countdown, calls DoResume(1.5f) on the
    /// player's UpgradeManager, re-enables the buttons and hides this dialog.
    /// </summary>
    void continueStartGameAfterInterstitial()
    {
        GoogleMobileAdsManager.resetCallBack();
        //save and back to contine
        _counteDownTimer.gameObject.SetActive(true);
        _counteDownTimer.startCountdown(6);
        // The UpgradeManager sits on the player's parent object, not on the player.
        Transform playerParent = PlayerManager.GetPlayer().parent.transform;
        playerParent.GetComponent<UpgradeManager>().DoResume(1.5f);
        // The buttons are ready for the next game over.
        buttonRestart.enabled = true;
        buttonContinue.enabled = true;
        buttonMenu.enabled = true;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: 350 saved and a price of 500 show "$ 150" on the shortfall panel.
    /// </summary>
    bool checkCoins()
    {
        if (playerOriginalCoins >= RestartCoin)
        {
            return true;
        }
        panelNotEnough.SetActive(true);
        textNotEnough.text = "$ " + (RestartCoin - playerOriginalCoins).ToString("#,#");
        return false;
    }
    public void dismissNotEnough()
    {
        panelNotEnough.SetActive(false);
    }

    /// <summary>
    /// Entry point of the dialog. Example: distance 1234.5 gives distReward 123, 40 coins and 7
    /// kills (35 coins) give a total of 198, and 1000 saved gives playerCoins 1198.
    /// </summary>
    public void doGameOverStats()
    {
        // Pausing here is why every tween in this class ignores time scale.
        Time.timeScale = 0.0f;
        // "#,0" keeps a zero visible as "0", unlike "#,#".
        textDistance.text = PlayerManager.GetPlayerDistance().ToString("#,0") + " KM";
        distReward = (int)(PlayerManager.GetPlayerDistance() / 10);
        collectedCoins = PlayerManager.GetCoins();
        // Each kill is worth 5 coins.
        enemyDestroyedCoins = PlayerManager.GetTotalKills() * 5;
        enemyDestroyed = PlayerManager.GetTotalKills();
        totalCoints = distReward + collectedCoins + enemyDestroyedCoins;
        playerOriginalCoins = PlayerManager.LoadTotalCoins();
        Debug.Log("playerOriginalCoins: " + playerOriginalCoins);
        textPlayerCoins.text = "$ " + playerOriginalCoins.ToString("#,#");
        if (playerOriginalCoins == 0)
        {
            textPlayerCoins.text = "$ 0";
        }
        playerCoins = totalCoints + playerOriginalCoins;

        // First link of the chain: distance reward, collected coins, kill count, kill coins,
        // total, then balance.
        tweenAmount(0, distReward, textDistanceReward, scrollTime);



    }

    /// <summary>
    /// Chooses the update and completion method names from the Text object's GameObject name.
    /// Renaming a label in the scene stops its count and every link after it. A name with no case
    /// leaves both strings empty.
    /// </summary>
    public void tweenAmount(int amountFrom, int amountTo, Text textTween, float tweenTime = 1)
    {
        string textTweenName = string.Empty;
        string textCallBack = string.Empty;
        switch (textTween.name)
        {
            case "TextDistanceCoin":
                textTweenName = "tweenOnUpdateCallBacktextDistanceReward";
                textCallBack = "completeDistanceReward";
                break;
            case "TextCollectedCoins":
                textTweenName = "tweenOnUpdateCallBackTextCollectedCoins";
                textCallBack = "completeCollectedCoins";
                break;
            case "TextEnemiesKilled":
                textTweenName = "tweenOnUpdateCallBackTextEnemiesCount";
                textCallBack = "completeTextEnemiesCount";
                break;
            case "TextEnemiesCoins":
                textTweenName = "tweenOnUpdateCallBackTextEnemiesCoins";
                textCallBack = "completeTextEnemiesCoins";
                break;
            case "TextTotalCoins":
                textTweenName = "tweenOnUpdateCallBackTextTotalCoins";
                textCallBack = "completeTextTotalCoins";
                break;
            case "TextPlayerCoins":
                textTweenName = "tweenOnUpdateCallBackTextPlayerCoins";
                textCallBack = "completeTextPlayerCoins";
                break;
        }
        iTween.ValueTo(gameObject, iTween.Hash("from", amountFrom, "to", amountTo, "time", tweenTime, "onupdatetarget", gameObject, "onupdate", textTweenName, "ignoreTimeScale", true, "onComplete", textCallBack, "easetype", iTween.EaseType.linear));

    }

    /// <summary>
    /// Each count callback below uses the same zero rule as tweenPlayerTotal.
    /// </summary>
    void tweenOnUpdateCallBacktextDistanceReward(int newValue)
    {
        textDistanceReward.text = "$ " + newValue.ToString("#,#");
        if (newValue == 0)
        {
            textDistanceReward.text = "$ 0";
        }
    }

    /// <summary>
    /// Each complete method starts the next label's count, from 0 up to its stored field.
    /// </summary>
    void completeDistanceReward()
    {
        tweenAmount(0, collectedCoins, textCollectedCoins, scrollTime);
    }

    void tweenOnUpdateCallBackTextCollectedCoins(int newValue)
    {
        textCollectedCoins.text = "$ " + newValue.ToString("#,#");
        if (newValue == 0)
        {
            textCollectedCoins.text = "$ 0";
        }
    }

    void completeCollectedCoins()
    {
        Debug.Log("enemyDestroyed: " + enemyDestroyed);
        tweenAmount(0, enemyDestroyed, textEnemyDestroyed, scrollTime);
    }

    void tweenOnUpdateCallBackTextEnemiesCount(int newValue)
    {
        // The kill count has no "$" prefix.
        textEnemyDestroyed.text = newValue.ToString("#,#");
        if (newValue == 0)
        {
            textEnemyDestroyed.text = "0";
        }

    }

    void completeTextEnemiesCount()
    {
        tweenAmount(0, enemyDestroyedCoins, textEnemyDestroyedMoney, scrollTime);
    }

    void tweenOnUpdateCallBackTextEnemiesCoins(int newValue)
    {
        textEnemyDestroyedMoney.text = "$ " + newValue.ToString("#,#");
        if (newValue == 0)
        {
            textEnemyDestroyedMoney.text = "$ 0";
        }
    }

    void completeTextEnemiesCoins()
    {
        tweenAmount(0, totalCoints, textTotalCoins, scrollTime);
    }

    void tweenOnUpdateCallBackTextTotalCoins(int newValue)
    {
        textTotalCoins.text = "$ " + newValue.ToString("#,#");
        if (newValue == 0)
        {
            textTotalCoins.text = "$ 0";
        }
    }

    void completeTextTotalCoins()
    {
        // The last link of the chain: the balance label runs from the saved coins to the new
        // balance.
        tweenAmount(playerOriginalCoins, playerCoins, textPlayerCoins, scrollTime);
    }

    void tweenOnUpdateCallBackTextPlayerCoins(int newValue)
    {
        textPlayerCoins.text = "$ " + newValue.ToString("#,#");
        if (newValue == 0)
        {
            textPlayerCoins.text = "$ 0";
        }
    }

    /// <summary>
    /// End of the chain. It exists because tweenAmount always names an onComplete method.
    /// </summary>
    void completeTextPlayerCoins()
    {
    }

    void Update()
    {

    }
}
