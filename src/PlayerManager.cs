/*
 * Keeps the player's run state and ship upgrades in static fields, so scripts reach them through
 * static methods and the values last across scene loads. Awake resets the session and the time
 * settings, builds one upgrade record per ship, and sets health and shield from the default
 * levels. It then either loads the current ship's saved upgrades or seeds a new save, so this
 * object's Awake must run before anything reads upgrade[currentShip]. Every level getter and
 * setter acts on the ship given by currentShip, which must be below shipsSize.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour 
{
    // This class holds all the upgrades a player have on a ship
    public class Upgrades
    {
        /// <summary>
        /// A two-element array by default; SetSkin replaces the reference rather than copying
        /// values into it.
        /// </summary>
        public int[] skin = new int[2];

        public int maxShieldLvl = 10;
        public int maxArmorLvl = 10;
        public int maxWeaponALvl = 3;
        public int maxWeaponBLvl = 3;
        public int maxWeaponCLvl = 3;
        /// <summary>
        /// Starts at 0, so a new ship's shield and GetMaxShield are both 0 until upgraded.
        /// </summary>
        public int shieldLvl;
        public int armorLvl = 1;        
        public int weaponALvl = 1;
        public int weaponBLvl;
        public int weaponCLvl;
    }

    /// <summary>
    /// Set to the component of whichever PlayerManager ran Awake most recently.
    /// </summary>
    private static PlayerManager _playerManager;

    public int shipsSize;
    /// <summary>
    /// Rebuilt on every Awake, so upgrades in memory are replaced by defaults until LoadUpgrades
    /// runs.
    /// </summary>
    public static Upgrades[] upgrade;

    private static string playerString;
    private static bool invincible;
    private static int currentShip;

    private static float health;
    private static float shield;
    /// <summary>
    /// Not reset by Awake, so a set difficulty carries into later scenes; shieldActive likewise.
    /// </summary>
    private static float difficulty = 1f;
    private static float defaultHealth = 100f;
    private static float defaultShield = 50f;

    private static int score;
    private static int coins;
    private static int totalCoins;
    private static int totalKills;

    private static bool shieldActive;

    public bool Reset;

    void Awake()
    {
        Time.timeScale = 1f;
        // Each scene starts afresh, whatever a run left when it was ended during slow motion or a
        // continue: the normal physics step, no invincibility and an empty session.
        Time.fixedDeltaTime = 0.02f;
        invincible = false;
        resetSessionCoins();
        resetSessionPoints();
        resetSessionKills();
        _playerManager = gameObject.GetComponent<PlayerManager>();

        // Indexing needs currentShip below shipsSize; with shipsSize 0, InitStatus throws.
        upgrade = new Upgrades[shipsSize];
        for(int i = 0; i < shipsSize; i++)
        {
            upgrade[i] = new Upgrades();
        }

        // Runs before loading, with default levels: armor 1 gives health 100 and shield level 0
        // gives shield 0.
        InitStatus();

        // Clear all saved progress if requested
        if (Reset)
        {
            // Deleting every key makes the check below fail, so defaults are seeded again.
            PlayerPrefs.DeleteAll();
        }   

        // The shield level key of the current ship marks an existing save; for ship 0 it is
        // "Upgrade[0].shieldLvl", the same key SaveUpgrades writes.
        if(PlayerPrefs.HasKey("Upgrade[" + currentShip + "].shieldLvl"))
        {
            LoadUpgrades();
        }
        else
        {
            // A new save gets 2000 coins for the current ship, default upgrades, skin 0 and
            // distance 0.
            SaveTotalCoins(2000);

            SaveUpgrades();
            SaveSelectedSkin(0);
            SaveDistance(0f);            
        } 
        // Cached here only: SaveTotalCoins does not update it, so GetTotalCoins keeps this value
        // until the next Awake.
        totalCoins = LoadTotalCoins();

        SetPlayerString("Plane01");
        SetPlayer();       
    }

    void InitStatus()
    {
        // Get the default status of player only at the beginning of a new game
        health = defaultHealth * upgrade[currentShip].armorLvl;
        // With armor level 3 and shield level 2 this gives health 300 and shield 100.
        shield = defaultShield * upgrade[currentShip].shieldLvl;        
    }

    public static string GetPlayerString()
    {
        return playerString;
    }
    
    public static Transform GetPlayer()
    {
        // Searches by name on every call and yields null when no active object is called
        // playerString.
        GameObject player = GameObject.Find(GetPlayerString());
        if(player != null)        
        { 
            return player.transform;
        }
        else
        {
            return null;
        }
    }

    public static PlayerManager GetPlayerManager()
    {
        return _playerManager;
    }
    
    public static float GetPlayerDistance()
    {
        // Uses the player without a null check, so an active player object is required; z = 250
        // gives 25.
        return GetPlayer().position.z / 10;
    }

    public static void SetPlayerString(string toFind)
    {
        playerString = toFind;
    }
    public static void SetPlayer()
    {
        
    }
    
    public static float GetDifficulty()
    {
        return difficulty;
    }
    public static void SetDifficulty(float value)
    {
        difficulty = value;
    }
    
    public static float GetHealth()
    {
        return health;
    }
    public static float GetMaxHealth()
    {
        return defaultHealth * upgrade[currentShip].armorLvl;
    }
    
    public static void DecreaseHealth(float value)
    {
        // No lower bound, so health can go negative; callers compare with zero.
        health -= value;
    }
    public static void RestoreHealth(float value)
    {
        // Stops at the maximum: 95 of 100 plus 20 gives 100.
        if(health < GetMaxHealth())
        {
            health += value;
            if(health > GetMaxHealth()) health = GetMaxHealth();
        }
    }
    public static void RestoreHealthMax()
    {
        health = GetMaxHealth();
    }

    public static bool GetInvincibility()
    {
        return invincible;
    }
    public static void SetInvincibility(bool status)
    {
        invincible = status;
    }

    public static float GetShield()
    {
        return shield;
    }
    public static float GetMaxShield()
    {
        return defaultShield * upgrade[currentShip].shieldLvl;
    }

    public static void SetShield(float value)
    {
        shield = value;
    }
    public static void DecreaseShield(float value)
    {
        shield -= value;
    }
    public static void RestoreShield(float value)
    {
        // Unlike RestoreHealth there is no cap: 50 of a maximum of 50 plus 20 gives 70.
        shield += value;
    }
    public static void RestoreShieldMax()
    {
        // Uses the current ship's shield level, so level 0 sets the shield to 0.
        shield = GetMaxShield();
    }

    public static bool GetShieldStatus()
    {
        return shieldActive;
    }

    public static void SetShieldActive(bool value)
    {
        shieldActive = value;
    }

    public static int GetScore()
    {
        return score;
    }
    public static void AddScore(int value)
    {
        score += value;
    }  
    public static void ResetScore()
    {
        score = 0;
    }

    public static int GetTotalKills()
    {
        return totalKills;
    }
    public static void AddKills(int value)
    {
        totalKills += value;
    }
    
    public static int GetCoins()
    {
        return coins;
    }
    public static void AddCoins(int value)
    {
        coins += value;
    }
    public static void SubtractCoins(int value)
    {
        // No lower bound, so a balance can become negative if callers do not check it first.
        coins -= value;
    }
    public static void ResetCoins()
    {
        coins = 0;
    }
    public static int GetTotalCoins()
    {
        return totalCoins;
    }

    // Upgrade levels of the current ship

    public static int GetShieldLvl()
    {
        return upgrade[currentShip].shieldLvl;        
    }
    public static void SetShieldLvl(int value)
    {
        upgrade[currentShip].shieldLvl = value;
    }

    public static int GetArmorLvl()
    {
        return upgrade[currentShip].armorLvl;
    }
    public static void SetArmorLvl(int value)
    {      
        upgrade[currentShip].armorLvl = value;
    }

    public static int GetWeaponALvl()
    {
        return upgrade[currentShip].weaponALvl;
    }
    public static void SetWeaponALvl(int value)
    {
        upgrade[currentShip].weaponALvl = value;
    }

    public static int GetWeaponBLvl()
    {
        return upgrade[currentShip].weaponBLvl;
    }
    public static void SetWeaponBLvl(int value)
    {
        upgrade[currentShip].weaponBLvl = value;
    }

    public static int GetWeaponCLvl()
    {
        return upgrade[currentShip].weaponCLvl;
    }
    public static void SetWeaponCLvl(int value)
    {
        upgrade[currentShip].weaponCLvl = value;
    }

    public static int[] GetSkin()
    {
        return upgrade[currentShip].skin;
    }
    public static void SetSkin(int[] value)
    {
        upgrade[currentShip].skin = value;
    }

    public static int GetCurrentShip()
    {
        return currentShip;
    }
    public static void SetCurrentShip(int value)
    {
        currentShip = value;
    }

    public static int GetArmorMaxUpgradeLevel()
    {
        return upgrade[currentShip].maxArmorLvl;
    }
    public static int GetShieldMaxUpgradeLevel()
    {
        return upgrade[currentShip].maxShieldLvl;
    }

    public static int GetWeaponAMaxUpgradeLevel()
    {
        return upgrade[currentShip].maxWeaponALvl;
    }
    public static int GetWeaponBMaxUpgradeLevel()
    {
        return upgrade[currentShip].maxWeaponBLvl;
    }
    public static int GetWeaponCMaxUpgradeLevel()
    {
        return upgrade[currentShip].maxWeaponCLvl;
    }

    // Save and load player progress
    #region I/O

    

    // Reset only current session stats
    public static void resetSessionCoins()
    {
        coins = 0;
    }
    public static void resetSessionPoints()
    {
        score = 0;
    }
    public static void resetSessionKills()
    {
        totalKills = 0;
    }


    // Save and load the currently selected skin on a ship
    public void SaveSelectedSkinButton(int selectedSKin)
    {
        // Instance wrapper around the static save, so it can be called through a PlayerManager
        // object.
        SaveSelectedSkin(selectedSKin);
    }
    public static void SaveSelectedSkin(int selectedSKin)
    {
        PlayerPrefs.SetInt("SelectedSkin", selectedSKin);
    }
    public static int LoadSelectedSkin()
    {
        // Returns 0 when nothing has been saved.
        return PlayerPrefs.GetInt("SelectedSkin");
    }

    // Save and load all the upgrades for a ship
    public static void SaveUpgrades()
    {
        PlayerPrefs.SetInt("Upgrade[" + currentShip + "]" + ".shieldLvl", GetShieldLvl());       
        PlayerPrefs.SetInt("Upgrade[" + currentShip + "]" + ".armorLvl", GetArmorLvl());
        PlayerPrefs.SetInt("Upgrade[" + currentShip + "]" + ".weaponALvl", GetWeaponALvl());
        PlayerPrefs.SetInt("Upgrade[" + currentShip + "]" + ".weaponBLvl", GetWeaponBLvl());
        PlayerPrefs.SetInt("Upgrade[" + currentShip + "]" + ".weaponCLvl", GetWeaponCLvl());
        // The skin array is stored through PlayerPrefsX under a key in the same per-ship format as
        // the levels.
        PlayerPrefsX.SetIntArray("Upgrade[" + currentShip + "]" + ".skin", GetSkin());
    }
    public static void LoadUpgrades()
    {
        
        // A missing key reads as 0, so a partly saved ship loads with 0 armor and 0 health.
        SetShieldLvl(PlayerPrefs.GetInt("Upgrade[" + currentShip + "]" + ".shieldLvl"));
        SetArmorLvl(PlayerPrefs.GetInt("Upgrade[" + currentShip + "]" + ".armorLvl"));
        SetWeaponALvl(PlayerPrefs.GetInt("Upgrade[" + currentShip + "]" + ".weaponALvl"));
        SetWeaponBLvl(PlayerPrefs.GetInt("Upgrade[" + currentShip + "]" + ".weaponBLvl"));
        SetWeaponCLvl(PlayerPrefs.GetInt("Upgrade[" + currentShip + "]" + ".weaponCLvl"));
        SetSkin(PlayerPrefsX.GetIntArray("Upgrade[" + currentShip + "]" + ".skin"));

        // Loading refills health and shield to the full values for the loaded levels.
        health = defaultHealth * GetArmorLvl();
        shield = defaultShield * GetShieldLvl();
    }

    // Save and load the distance travelled from the starting point
    public static void SaveDistance(float distance)
    {
        // Keeps only the best distance: with 120 stored, saving 90 leaves 120. With no key the
        // stored value reads as 0, so the first save always writes.
        if(distance >= LoadDistance())
        { 
            PlayerPrefs.SetFloat("TotalDistance", distance);
        }
    }

    public static float LoadDistance()
    {
        return PlayerPrefs.GetFloat("TotalDistance");
    }

    public static void SaveTotalScore(int value)
    {
        PlayerPrefs.SetInt("TotalScore[" + currentShip + "]", value);
    }

    public static void SaveTotalCoins(int value)
    {
        // Coins are kept per ship, so a change of currentShip switches which balance is read and
        // written.
        PlayerPrefs.SetInt("TotalCoins[" + currentShip + "]", value);
    }

    public static int LoadTotalCoins()
    {
        return PlayerPrefs.GetInt("TotalCoins[" + currentShip + "]");
    }
    #endregion
}
