using System;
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

    protected static string Text(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.errors);
    }
}
