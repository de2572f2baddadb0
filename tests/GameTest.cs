using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh PlayerPrefs file, fresh time and input and the game's statics
/// reset; it fails if a script threw while it ran.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        Scenes.Register();
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        Input.Reset();
        Engine.errors.Clear();
        Engine.quit = false;
        TargetsManager.targets.Clear();
        PlayerManager.resetSessionCoins();
        PlayerManager.resetSessionPoints();
        PlayerManager.resetSessionKills();
        PlayerManager.SetInvincibility(false);
        PlayerManager.SetShieldActive(false);
        PlayerManager.SetDifficulty(1f);
    }

    protected static void Load(string scene, int frames = 1)
    {
        Engine.LoadScene(scene);
        Frames(frames);
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame(1f / 60f);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static void Seconds(float s)
    {
        Frames((int)Math.Round(s * 60f));
    }

    protected static string Text(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    /// <summary>The scene's object of that name, active or not.</summary>
    protected static GameObject Any(string name)
    {
        return Engine.Scene().Find(g => g.name == name);
    }

    protected static List<GameObject> All(string name)
    {
        return Engine.Scene().FindAll(g => g.name == name);
    }

    protected static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
    }

    protected static Transform Plane { get { return GameObject.Find("Plane01").transform; } }

    /// <summary>Stops the enemy spawner and removes the enemies it made, for tests of other parts.</summary>
    protected static void Calm()
    {
        Frames(1);
        Find<EnemySpawner>("_EnemyManager").enabled = false;
        foreach (GameObject t in TargetsManager.targets) UnityEngine.Object.Destroy(t);
        Frames(1);
        TargetsManager.RemoveNullTargets();
    }

    /// <summary>Saves upgrade levels as the shop would, before a scene loads them.</summary>
    protected static void Save(int armor = 1, int shield = 0, int weaponA = 1, int weaponB = 0, int weaponC = 0, int coins = 2000)
    {
        Load("MainMenu", 0);
        PlayerManager.SetArmorLvl(armor);
        PlayerManager.SetShieldLvl(shield);
        PlayerManager.SetWeaponALvl(weaponA);
        PlayerManager.SetWeaponBLvl(weaponB);
        PlayerManager.SetWeaponCLvl(weaponC);
        PlayerManager.SaveUpgrades();
        PlayerManager.SaveTotalCoins(coins);
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.errors);
    }
}
