/*
 * Drives combat in the Main scene through frames and seconds of play and checks the results:
 * weapon fire and cooldowns, bullet aim, enemy deaths with score, kills and drops, hits on the
 * player, the kill sequence, the shield and the pickups. Most tests load the scene with Load and
 * call Calm, then act through weapons, spawned prefabs, key input or direct calls, and read
 * PlayerManager's counters and objects found by name. Drone and HostileBullet take prefabs from
 * the scene's enemy spawner and the first boss weapon, so enemies and hostile shots can be placed
 * by hand.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
    static GameObject Drone { get { return Find<EnemySpawner>("_EnemyManager").enemies[0]; } }
    static GameObject HostileBullet { get { return Find<BossController>("_BossController").bosses[0].GetComponentsInChildren<BossWeapon>()[0].bullet; } }

    [Fact]
    public void WeaponFiresFromItsMuzzlesInTurnWhileHeld()
    {
        Load("Main");
        Calm();
        Weapon weapon = Find<Weapon>("WeaponA");
        weapon.FireDown();
        // Two shots in 0.7 s show the held weapon alternating muzzles: the first bullet lines up
        // with muzzle 0 in x, the second with muzzle 1.
        Seconds(0.7f);
        var bullets = All("Bullet(Clone)");
        Assert.Equal(2, bullets.Count);
        Assert.Equal(weapon.muzzles[0].transform.position.x, bullets[0].transform.position.x, 3);
        Assert.Equal(weapon.muzzles[1].transform.position.x, bullets[1].transform.position.x, 3);
        // The first bullet left earlier, so it must be more than 30 units further along z than the
        // second.
        Assert.True(bullets[0].transform.position.z > bullets[1].transform.position.z + 30f);
        weapon.FireUp();
        // With the trigger released no new bullet appears: one is still in flight after 1.2 s and
        // none 0.4 s later, so bullets vanish on their own.
        Seconds(1.2f);
        Assert.Single(All("Bullet(Clone)"));
        Seconds(0.4f);
        Assert.Empty(All("Bullet(Clone)"));
        Assert.False(Any("WeaponB").activeSelf);
    }

    [Fact]
    public void CooldownShortensWithLevelAndWeaponCSpins()
    {
        Save(weaponA: 3, weaponC: 1);
        Load("Main");
        Calm();
        Find<Weapon>("WeaponA").FireDown();
        Seconds(1f);
        // At level 3 a second of holding gives 8 to 10 bullets, against exactly 3 at level 1
        // below, so the cooldown shrinks as the level rises; the range absorbs frame rounding.
        Assert.InRange(All("Bullet(Clone)").Count, 8, 10);

        Save(weaponA: 1, weaponC: 1);
        Load("Main");
        Calm();
        Find<Weapon>("WeaponA").FireDown();
        Seconds(1f);
        Assert.Equal(3, All("Bullet(Clone)").Count);
        Weapon spinner = Find<Weapon>("WeaponC");
        spinner.FireDown();
        Frames(10);
        Assert.NotEqual(0f, spinner.transform.localRotation.eulerAngles.y);
    }

    [Fact]
    public void BulletsAimAtTheEnemyUnderTheReticle()
    {
        Load("Main");
        Calm();
        Transform camera = Camera.main.transform, reticle = GameObject.Find("Reticle3D").transform;
        // A point 50 units out on the ray from the camera through the 3D reticle, so the drone
        // sits right under the reticle.
        Vector3 aim = camera.position + (reticle.position - camera.position).normalized * 50f;
        GameObject drone = Spawn(Drone, aim);
        TargetsManager.AddTarget(drone);
        Find<Weapon>("WeaponA").FireDown();
        Seconds(0.35f);
        Transform bullet = GameObject.Find("Bullet(Clone)").transform;
        Vector3 toDrone = (drone.transform.position - bullet.position).normalized;
        // For unit vectors a dot of at least 0.99 puts the bullet's heading within about 8 degrees
        // of the drone; the upper bound only allows for float error.
        Assert.InRange(Vector3.Dot(bullet.forward, toDrone), 0.99f, 1.01f);
        // A sideways x component is required, so a bullet flying along world forward past a nearby
        // drone does not pass.
        Assert.True(bullet.forward.x > 0.01f);
    }

    [Fact]
    public void SpawnedEnemyFallsToBulletsScoresAndDrops()
    {
        Load("Main");
        Calm();
        Find<PickupManager>("_PickupManager").chance = Chance.VeryHigh;
        Find<EnemySpawner>("_EnemyManager").enabled = true;
        // Waits at most 200 frames for the spawner's first enemy, then stops the spawner so only
        // that one is in play.
        for (int i = 0; i < 200 && TargetsManager.targets.Count == 0; i++) Frames(1);
        Find<EnemySpawner>("_EnemyManager").enabled = false;
        GameObject enemy = Assert.Single(TargetsManager.targets);
        // Precision 0 rounds both sides to whole units, so the enemy must appear spawnDistance
        // ahead of the plane along z to the nearest unit.
        Assert.Equal(Plane.position.z + Find<EnemySpawner>("_EnemyManager").spawnDistance, enemy.transform.position.z, 0);
        Target target = enemy.GetComponent<Target>();
        Find<Weapon>("WeaponA").FireDown();
        for (int i = 0; i < 300 && target.alive; i++) Frames(1);
        Assert.False(target.alive);
        Assert.Equal(10, PlayerManager.GetScore());
        Assert.Equal(1, PlayerManager.GetTotalKills());
        Assert.Equal("+10 Pts", GameObject.Find("Score 10 Pts").GetComponent<TextMesh>().text);
        Frames(2);
        Assert.Null(GameObject.Find("Drone(Clone)"));
        PickUps drop = Assert.Single(GameObject.Find("_PickupsList").GetComponentsInChildren<PickUps>());
        Transform hud = GameObject.Find("_HUDTargets").transform;
        // The drop != null check uses the engine's overloaded equality, so a destroyed drop ends
        // the wait; otherwise the drop has up to 300 frames to be moved under _HUDTargets.
        for (int i = 0; i < 300 && drop != null && drop.transform.parent != hud; i++) Frames(1);
        Assert.Same(hud, drop.transform.parent);
    }

    [Fact]
    public void TargetScalesByDifficultyDiesOnceAndDropsNothingToShieldOrRam()
    {
        Load("Main");
        Calm();
        PlayerManager.SetDifficulty(1.5f);
        Find<PickupManager>("_PickupManager").chance = Chance.VeryHigh;
        Target target = Spawn(Drone, new Vector3(0, 0, 500)).GetComponent<Target>();
        // At difficulty 1.5 the drone starts with 30 health and its kill scores 15, half again the
        // 10 a kill gives once difficulty is back at 1.
        Assert.Equal(30f, target.GetHealth());
        Collider bullet = Spawn(Find<Weapon>("WeaponA").bullet, new Vector3(0, 0, 900)).GetComponent<Collider>();
        // Triggers are called directly with one bullet collider: three hits kill, and a fourth on
        // the dead target adds neither score nor a kill.
        target.OnTriggerEnter(bullet);
        target.OnTriggerEnter(bullet);
        target.OnTriggerEnter(bullet);
        Assert.Equal(15, PlayerManager.GetScore());
        target.OnTriggerEnter(bullet);
        Assert.Equal(15, PlayerManager.GetScore());
        Assert.Equal(1, PlayerManager.GetTotalKills());

        PlayerManager.SetDifficulty(1f);
        Target shielded = Spawn(Drone, new Vector3(0, 0, 600)).GetComponent<Target>();
        // Touching the player's shield kills the drone and scores at difficulty 1, taking the
        // score from 15 to 25.
        shielded.OnTriggerEnter(Any("PlayerShield").GetComponent<Collider>());
        Assert.False(shielded.alive);
        Assert.Equal(25, PlayerManager.GetScore());
        // A drone placed 3 units ahead rams the plane: health falls from 100 to 90 and the score
        // stays 25, yet the kill count rises to 3.
        Spawn(Drone, Plane.position + Vector3.forward * 3f);
        Frames(3);
        Assert.Equal(90f, PlayerManager.GetHealth());
        Assert.Equal(25, PlayerManager.GetScore());
        Assert.Equal(3, PlayerManager.GetTotalKills());
        Frames(2);
        // Three kills at VeryHigh chance leave one pickup, so the shield and ram kills drop
        // nothing.
        Assert.Single(GameObject.Find("_PickupsList").GetComponentsInChildren<PickUps>());
    }

    [Fact]
    public void PlayerTakesHitsAndFallsIntoTheGameOverDialog()
    {
        Load("Main");
        Calm();
        Spawn(HostileBullet, Plane.position);
        Frames(2);
        // One hostile bullet costs 5 health and puts a damage flash on the player canvas, faded to
        // an alpha near 0.3 a second later.
        Assert.Equal(95f, PlayerManager.GetHealth());
        Image flash = GameObject.Find("DamageFlash(Clone)").GetComponent<Image>();
        Assert.Same(GameObject.Find("_PlayerCanvas").transform, flash.transform.parent);
        Seconds(1f);
        Assert.InRange(flash.color.a, 0.25f, 0.35f);

        // While invincible a second hit leaves health at 95; two seconds after invincibility ends
        // the flash is gone.
        PlayerManager.SetInvincibility(true);
        Spawn(HostileBullet, Plane.position);
        Frames(2);
        Assert.Equal(95f, PlayerManager.GetHealth());
        PlayerManager.SetInvincibility(false);
        Seconds(2f);
        Assert.Null(GameObject.Find("DamageFlash(Clone)"));

        // Taking the last 95 health opens GameOverDialog within two frames and sets timeScale to
        // 0.
        PlayerManager.DecreaseHealth(95f);
        Frames(2);
        Assert.NotNull(GameObject.Find("GameOverDialog"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ObstaclesCostTenPercentOfMaxHealthThroughTheShield()
    {
        Save(armor: 2, shield: 1);
        Load("Main");
        Calm();
        PlayerManager.SetShieldActive(true);
        GameObject rock = new GameObject("Rock");
        rock.tag = "Obstacle";
        rock.AddComponent<SphereCollider>().radius = 1f;
        rock.transform.position = Plane.position;
        Frames(2);
        // 180 is 10 percent off a 200 maximum at armor level 2, taken even with the shield active.
        Assert.Equal(180f, PlayerManager.GetHealth());
    }

    [Fact]
    public void KillSequenceDropsThePlaneAndStopsTheSpawners()
    {
        Load("Main");
        Player player = Find<Player>("Plane01");
        // Calm is not called here; Kill alone must detach the plane, turn on gravity and grey its
        // material before any frame runs.
        player.Kill();
        Assert.Null(player.transform.parent);
        Assert.True(player.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f), player.GetComponent<MeshRenderer>().material.color);
        Frames(1);
        Assert.Empty(player.GetComponentsInChildren<Weapon>());
        Seconds(2.1f);
        Assert.Null(GameObject.Find("Plane01"));
        Assert.Null(Find<EnemySpawner>("_EnemyManager"));
        // The HUD and the flight read the player every frame and throw once it is gone, as in the engine.
        Engine.errors.Clear();
    }

    [Fact]
    public void ShieldActivatesAtNinetyPercentDrainsAndRecharges()
    {
        Save(shield: 1);
        Load("Main");
        Calm();
        Assert.Equal(50f, PlayerManager.GetShield());
        PlayerManager.SetShield(44f);
        // Holding A at 44 of 50 does nothing, while 45, exactly 90 percent, switches the shield
        // on.
        Input.SetKey(KeyCode.A, true);
        Frames(2);
        Assert.False(PlayerManager.GetShieldStatus());
        PlayerManager.SetShield(45f);
        Frames(2);
        Input.SetKey(KeyCode.A, false);
        Assert.True(PlayerManager.GetShieldStatus());
        Seconds(1f);
        // The active shield drains about 1 per second, 45 to roughly 44, and its visible shield is
        // scaled to 4.
        Assert.InRange(PlayerManager.GetShield(), 43.8f, 44.1f);
        Assert.Equal(4f, Any("PlayerShield").transform.localScale.x, 3);

        // Near empty, the shield switches off and reads 0; after two seconds off it has recharged
        // to 4, 2 per second, with a visible scale of 0.
        PlayerManager.SetShield(0.01f);
        Frames(2);
        Assert.False(PlayerManager.GetShieldStatus());
        Assert.Equal(0f, PlayerManager.GetShield());
        Seconds(2f);
        Assert.Equal(4f, PlayerManager.GetShield());
        Assert.Equal(0f, Any("PlayerShield").transform.localScale.x);

        PlayerManager.SetShield(50f);
        Input.SetKey(KeyCode.A, true);
        Frames(2);
        Input.SetKey(KeyCode.A, false);
        float shield = PlayerManager.GetShield();
        GameObject hostile = Spawn(HostileBullet, Plane.position);
        Frames(2);
        Assert.Equal(100f, PlayerManager.GetHealth());
        // The absorbed hit costs about 1 shield, the extra tenth leaving room for drain over the
        // two frames.
        Assert.InRange(shield - PlayerManager.GetShield(), 1f, 1.1f);
        // Assert.True with == is used because the overloaded operator counts a destroyed object as
        // null, whereas Assert.Null checks only the C# reference.
        Assert.True(hostile == null);
        // Once the shield drops off, the next hostile bullet reaches the plane and costs 5 health.
        PlayerManager.SetShield(0.01f);
        Frames(2);
        Assert.False(PlayerManager.GetShieldStatus());
        Spawn(HostileBullet, Plane.position);
        Frames(2);
        Assert.Equal(95f, PlayerManager.GetHealth());
    }

    [Fact]
    public void EachPickupAppliesItsEffectAndFliesToTheHud()
    {
        Engine.LoadScene("Main");
        // Forward speed is zeroed before Calm, and the rig is moved out to z 5000 before anything
        // is spawned.
        Find<PlayerMovement>("PlayerRig").forwardSpeed = 0f;
        Calm();
        GameObject.Find("PlayerRig").transform.position = new Vector3(0, 10, 5000);
        PickupManager manager = Find<PickupManager>("_PickupManager");
        // Zero chance keeps the drone's death from adding a drop to the pickups under check.
        manager.chance = Chance.Zero;
        // Health is lowered to 95 so the first pickup can be seen restoring it to 100.
        PlayerManager.DecreaseHealth(5f);
        GameObject drone = Spawn(Drone, Plane.position + Vector3.forward * 60f);
        TargetsManager.AddTarget(drone);
        foreach (GameObject prefab in manager.pickups)
        {
            Spawn(prefab, Plane.position + Vector3.forward);
            Frames(20);
            if (prefab == manager.pickups[0]) Assert.Equal(100f, PlayerManager.GetHealth());
        }
        Assert.Equal(1000f, PlayerManager.GetHealth());
        Assert.Equal(10f, PlayerManager.GetShield());
        Assert.Equal(26, PlayerManager.GetCoins());
        Assert.True(GameObject.Find("PlayerRig").GetComponent<UpgradeManager>().GetMaxUpgradeStatus());
        Assert.Null(GameObject.Find("Drone(Clone)"));
        Assert.Equal(10, PlayerManager.GetScore());
        // The seventh pickup is spawned again: it enables the slow-motion button and text, then
        // sits under _HUDTargets and is gone within 3 s.
        Spawn(manager.pickups[6], Plane.position + Vector3.forward);
        Frames(20);
        Assert.True(Find<Button>("ButtonSlowMo").interactable);
        Assert.Equal("SLOW MOTION", GameObject.Find("SLOWMO").GetComponent<TextMesh>().text);
        Assert.Same(GameObject.Find("_HUDTargets").transform, GameObject.Find("PickupSLOWMO(Clone)").transform.parent);
        Seconds(3f);
        Assert.Empty(GameObject.Find("_HUDTargets").GetComponentsInChildren<PickUps>());

        // A coin on a parented object with a collider: reaching the plane adds one coin, 26 to 27,
        // then it slides right on screen by more than 50 pixels in five frames and is gone within
        // 0.3 s.
        GameObject holder = new GameObject("Piece");
        GameObject coin = new GameObject("LooseCoin");
        coin.transform.SetParent(holder.transform);
        coin.AddComponent<SphereCollider>().radius = 1f;
        coin.AddComponent<Coins>();
        coin.transform.position = Plane.position + Vector3.forward * 2f;
        Frames(3);
        Assert.Equal(27, PlayerManager.GetCoins());
        float x = Camera.main.WorldToScreenPoint(coin.transform.position).x;
        Frames(5);
        Assert.True(Camera.main.WorldToScreenPoint(coin.transform.position).x > x + 50f);
        Seconds(0.3f);
        Assert.Null(GameObject.Find("LooseCoin"));

        // Using slow motion for 3 s turns the button off again.
        Find<UpgradeManager>("PlayerRig").DoSlowMo(3f);
        Assert.False(Find<Button>("ButtonSlowMo").interactable);
    }
}
