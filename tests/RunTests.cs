/*
 * Plays the "Main" scene and checks key-bound power-ups, resume invincibility, both boss types,
 * music and the HUD. Press holds a key for one frame and releases it for one, so the key-down is
 * seen once. Most waits are Seconds calls at 60 frames per second, placed just before and after
 * the moment a state change is expected, such as 4.9 and 5.1 seconds around a boss spawn.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
    static UpgradeManager Upgrades { get { return Find<UpgradeManager>("PlayerRig"); } }

    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    [Fact]
    public void KeysGiveMaxPowerBombAndSlowMotion()
    {
        Load("Main");
        Calm();
        // Q grants maximum levels for about ten seconds: the power bar is half full at 5 s, and
        // the saved levels return after 10.1 s.
        Press(KeyCode.Q);
        Assert.Equal(new[] { 10, 3, 3, 3 }, new[] { PlayerManager.GetArmorLvl(), PlayerManager.GetWeaponALvl(), PlayerManager.GetWeaponBLvl(), PlayerManager.GetWeaponCLvl() });
        // Ten armor levels give 1000 health.
        Assert.Equal(1000f, PlayerManager.GetHealth());
        Assert.True(GameObject.Find("WeaponB") != null);
        Seconds(5f);
        Assert.InRange(Find<Image>("ImagePowerUp").fillAmount, 0.45f, 0.55f);
        Seconds(5.1f);
        Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { PlayerManager.GetArmorLvl(), PlayerManager.GetWeaponALvl(), PlayerManager.GetWeaponBLvl(), PlayerManager.GetWeaponCLvl() });
        Assert.Equal(100f, PlayerManager.GetHealth());
        Assert.Null(GameObject.Find("WeaponB"));
        Assert.Null(GameObject.Find("ImagePowerUp"));

        GameObject drone = Spawn(Find<EnemySpawner>("_EnemyManager").enemies[0], Plane.position + Vector3.forward * 100f);
        TargetsManager.AddTarget(drone);
        // K destroys the registered drone and scores 10.
        Press(KeyCode.K);
        Assert.Null(GameObject.Find("Drone(Clone)"));
        Assert.Equal(10, PlayerManager.GetScore());

        Press(KeyCode.T);
        Assert.Equal(0.25f, Time.timeScale);
        // Slow motion scales fixedDeltaTime by the same 0.25: 0.02 × 0.25 = 0.005.
        Assert.Equal(0.005f, Time.fixedDeltaTime, 5);
        Seconds(2f);
        // During slow motion the camera narrows to about 45 degrees, and it returns to about 60
        // two seconds after slow motion ends.
        Assert.InRange(Camera.main.fieldOfView, 45f, 46f);
        Assert.True(Upgrades.doSlowMo);
        Seconds(10.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
        Seconds(2f);
        Assert.InRange(Camera.main.fieldOfView, 59f, 60f);
    }

    [Fact]
    public void ResumeMakesThePlayerInvincibleForItsTime()
    {
        Load("Main");
        Calm();
        PlayerManager.DecreaseHealth(60f);
        // Resume heals from 40 back to 100 and keeps invincibility past 3.5 s but not past 4.5 s.
        Upgrades.DoResume(1f);
        Assert.True(PlayerManager.GetInvincibility());
        Assert.Equal(100f, PlayerManager.GetHealth());
        Seconds(3.5f);
        Assert.True(PlayerManager.GetInvincibility());
        Seconds(1f);
        Assert.False(PlayerManager.GetInvincibility());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void BossSpawnsFightsAndFallsWithItsCriticalPoints()
    {
        Load("Main");
        Calm();
        PlayerManager.SetInvincibility(true);
        BossController controller = Find<BossController>("_BossController");
        // Only the first boss is kept, so the test knows which one spawns.
        controller.bosses = new[] { controller.bosses[0] };
        controller.SpawnBoss();
        Seconds(4.9f);
        Assert.Null(controller.GetSpawnedBoss);
        Seconds(0.2f);
        GameObject boss = controller.GetSpawnedBoss;
        Assert.NotNull(boss);
        MusicManager music = Find<MusicManager>("_MusicManager");
        Assert.Equal(MusicManager.MusicType.Boss, music.musicType);
        Assert.Equal(150f, Find<Slider>("SliderBossHealth").maxValue);
        Seconds(5.5f);
        Assert.Same(GameObject.Find("_Boss").transform, boss.transform.parent);
        Assert.NotEmpty(All("EnemyBullet(Clone)"));
        Assert.Contains(TargetsManager.targets, t => t != null && t.name == "Minion(Clone)");

        // Each critical point takes 40. The drop from 150 to 30 fits three points of 40 each.
        foreach (Target point in boss.GetComponent<BossManager>().targetsList.ConvertAll(t => t.GetComponent<Target>()))
            point.DoDamage(40f);
        Frames(3);
        Assert.Equal(30f, Find<Slider>("SliderBossHealth").value);
        // Damage to one point lowers the bar to 20.
        boss.transform.Find("CriticalPoint1").GetComponent<Target>().DoDamage(10f);
        Frames(3);
        Assert.Equal(20f, Find<Slider>("SliderBossHealth").value);
        // Hitting every child Target except the root finishes the boss, and normal music returns.
        foreach (Target point in boss.GetComponentsInChildren<Target>()) if (point.gameObject != boss) point.DoDamage(10f);
        Frames(4);
        Assert.True(controller.GetSpawnedBoss == null);
        Assert.Equal(MusicManager.MusicType.Normal, music.musicType);
    }

    [Fact]
    public void PlatformBossCentresSpinsFiresAndRegroups()
    {
        Load("Main");
        Calm();
        PlayerManager.SetInvincibility(true);
        BossController controller = Find<BossController>("_BossController");
        controller.bosses = new[] { controller.bosses[1] };
        controller.SpawnBoss();
        Seconds(5.1f);
        GameObject boss = controller.GetSpawnedBoss;
        BossWeapon turret = boss.GetComponentsInChildren<BossWeapon>()[0];
        // At 12.1 s the turret is disabled, by 14.6 s the pivot has turned and bullets fly, and by
        // 17.6 s the turret is enabled again.
        Seconds(7f);
        Assert.False(turret.enabled);
        Seconds(2.5f);
        Assert.NotEqual(0f, boss.transform.Find("Pivot").localRotation.eulerAngles.y);
        Assert.NotEmpty(All("EnemyBullet(Clone)"));
        Seconds(3f);
        Assert.True(turret.enabled);
    }

    [Fact]
    public void MusicNeverRepeatsAClipAndFadesOnKeys()
    {
        Load("Main");
        Calm();
        MusicManager music = Find<MusicManager>("_MusicManager");
        AudioSource source = music.GetComponent<AudioSource>();
        AudioClip last = source.clip;
        for (int i = 0; i < 20; i++)
        {
            // Twenty draws in a row never repeat the previous clip, and every one comes from the
            // Normal list.
            AudioClip next = music.GetRandomClip();
            Assert.NotSame(last, next);
            Assert.Contains(next, music.Normal);
            last = next;
        }
        music.SetMusicType(MusicManager.MusicType.Boss);
        music.PlayRandomClip();
        Assert.Contains(source.clip, music.Boss);
        Assert.True(source.isPlaying);
        // A zero length makes the next frame choose another clip.
        music.musicLength = 0f;
        AudioClip playing = source.clip;
        Frames(1);
        Assert.NotSame(playing, source.clip);

        // J fades the music to 0 within about 12 seconds, and K fades it back to 1. Pressing K
        // half a second into a fade-out must still end at 1.
        Press(KeyCode.J);
        Seconds(5f);
        Assert.InRange(source.volume, 0.01f, 0.1f);
        Seconds(7f);
        Assert.Equal(0f, source.volume);
        Press(KeyCode.K);
        Seconds(12f);
        Assert.Equal(1f, source.volume);
        Press(KeyCode.J);
        Seconds(0.5f);
        Press(KeyCode.K);
        Seconds(12f);
        Assert.Equal(1f, source.volume);

        InGameGUI gui = Find<InGameGUI>("_InGameUI");
        gui.showMenuConfirm();
        // Sixty seconds of pause must not stop the music.
        Seconds(60f);
        Assert.True(source.isPlaying);
        gui.hideMenuConfirm();
    }

    [Fact]
    public void HudShowsTheRunAndPauseStopsTime()
    {
        Load("MainMenu");
        PlayerManager.SaveDistance(1234f);
        Load("Main");
        Calm();
        Seconds(1f);
        // The saved best distance is shown with a thousands separator.
        Assert.Equal("1,234", Text("TextBestDistance"));
        Assert.Equal(PlayerManager.GetPlayerDistance().ToString("#,0.##"), Text("TextDistance"));
        Assert.Equal(100f, Find<Slider>("SliderHealth").value);
        PlayerManager.AddCoins(3);
        Frames(1);
        Assert.Equal("3", Text("TextCoins"));
        Assert.NotNull(GameObject.Find("ButtonFire1"));
        Assert.Null(GameObject.Find("ButtonFire2"));
        Assert.Null(GameObject.Find("ButtonShield"));
        Assert.Null(GameObject.Find("SliderShield"));

        InGameGUI gui = Find<InGameGUI>("_InGameUI");
        GameObject slowMo = GameObject.Find("ButtonSlowMo");
        // EnableButtonInteraction toggles the button, so a second call makes it non-interactive
        // again.
        gui.EnableButtonInteraction(slowMo);
        Assert.True(slowMo.GetComponent<Button>().interactable);
        gui.EnableButtonInteraction(slowMo);
        Assert.False(slowMo.GetComponent<Button>().interactable);

        gui.showMenuConfirm();
        float z = Plane.position.z;
        Seconds(1f);
        Assert.NotNull(GameObject.Find("PanelPause"));
        // While paused the plane does not move. After resuming it covers more than 15 units in a
        // second.
        Assert.Equal(z, Plane.position.z);
        gui.hideMenuConfirm();
        Seconds(1f);
        Assert.True(Plane.position.z > z + 15f);

        // Saved shield and weapon B levels add the second fire button and the shield button, with
        // the shield slider full.
        Save(shield: 2, weaponB: 1);
        Load("Main");
        Frames(1);
        Assert.NotNull(GameObject.Find("ButtonFire2"));
        Assert.NotNull(GameObject.Find("ButtonShield"));
        Assert.Equal(100f, Find<Slider>("SliderShield").value);
    }
}
