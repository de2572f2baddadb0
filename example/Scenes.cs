// The game's two scenes, "MainMenu" and "Main", and "Prototype" for the scripts that neither holds,
// built in code as the editor would lay them out:
// each object with the name, tag, components and field values that the scripts look up or read.
// Art is blank: clips have a length only, materials and textures are placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name is paired with one of the builder methods below.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Main", MainScene);
        Engine.RegisterScene("Prototype", Prototype);
    }

    // ---- helpers
    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
    {
        // Every object, parented or not, gets its position from x, y and z and a tag only when one
        // is given.
        GameObject g = new GameObject(name);
        // Passing false keeps the local values, and the position set next is relative to the
        // parent.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) g.tag = tag;
        return g;
    }
    /// <summary>
    /// Prefab templates are built at the origin with no parent and run through Engine.Prefab; what
    /// it returns is what the scripts are given as their prefab fields.
    /// </summary>
    static GameObject Prefab(string name, string tag = null) { return Engine.Prefab(Go(name, null, 0, 0, 0, tag)); }
    /// <summary>
    /// Returns the same object so that a hidden object can be created and assigned in one
    /// expression.
    /// </summary>
    static GameObject Hidden(GameObject g) { g.SetActive(false); return g; }
    static Text Txt(string name, GameObject parent, string text = "")
    {
        Text t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }
    static Slider Sld(string name, GameObject parent, float max = 1f, float value = 0f)
    {
        Slider s = Go(name, parent).AddComponent<Slider>();
        s.maxValue = max;
        s.value = value;
        // The fill is a child named after the slider, such as "SliderHealthFill".
        s.fillRect = Go(name + "Fill", s.gameObject).transform;
        return s;
    }
    static GameObject Btn(string name, GameObject parent)
    {
        GameObject g = Go(name, parent);
        // The button's image is the Image on its own object, so Show lists each button as a "fill"
        // line.
        g.AddComponent<Button>().image = g.AddComponent<Image>();
        return g;
    }
    /// <summary>
    /// A clip carries only its name and length; it has no audio data.
    /// </summary>
    static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }
    /// <summary>
    /// Each music set has three clips: Clips("Boss") gives Boss1, Boss2 and Boss3, of 30, 40 and 35
    /// seconds.
    /// </summary>
    static List<AudioClip> Clips(string name) { return new List<AudioClip> { Clip(name + "1", 30f), Clip(name + "2", 40f), Clip(name + "3", 35f) }; }
    /// <summary>
    /// A sphere collider of the given radius is the only collider shape used in these scenes.
    /// </summary>
    static void Sphere(GameObject g, float radius) { g.AddComponent<SphereCollider>().radius = radius; }
    static GameObject[] Parts(string name, GameObject parent, int count)
    {
        GameObject[] parts = new GameObject[count];
        // Parts are numbered from 1: Parts("ArmorTier1_", plane, 2) gives ArmorTier1_1 and
        // ArmorTier1_2 under plane.
        for (int i = 0; i < count; i++) parts[i] = Go(name + (i + 1), parent);
        return parts;
    }
    static Clamp Box(float minX, float maxX, float minY, float maxY) { return new Clamp { minX = minX, maxX = maxX, minY = minY, maxY = maxY }; }

    /// <summary>The ship's material and texture assets, shared by both scenes as the engine shares assets.</summary>
    static readonly Dictionary<string, object> shipAssets = new Dictionary<string, object>();

    /// <summary>The ship's look: weapon parts, three armour and three shield tiers, materials and one
    /// texture per skin (the base skin and skins A and B).</summary>
    static PlaneCustomVisual Look(GameObject holder, GameObject plane, GameObject[] a, GameObject[] b, GameObject[] c)
    {
        PlaneCustomVisual v = holder.AddComponent<PlaneCustomVisual>();
        v.WeaponA = a; v.WeaponB = b; v.WeaponC = c;
        // Armour and shield parts always go under plane, whatever holder is; two parts per armour
        // tier and one per shield tier.
        v.ArmorLevel1 = Parts("ArmorTier1_", plane, 2); v.ArmorLevel2 = Parts("ArmorTier2_", plane, 2); v.ArmorLevel3 = Parts("ArmorTier3_", plane, 2);
        v.Shield1 = Parts("ShieldTier1_", plane, 1); v.Shield2 = Parts("ShieldTier2_", plane, 1); v.Shield3 = Parts("ShieldTier3_", plane, 1);
        // Every public field of PlaneCustomVisual typed Material or Texture[] is filled by
        // reflection, so a new field of either type is filled without changing this code.
        foreach (FieldInfo f in typeof(PlaneCustomVisual).GetFields())
        {
            if (f.FieldType != typeof(Material) && f.FieldType != typeof(Texture[])) continue;
            // The first Look creates each asset under its field name; later calls, in either scene
            // or on another load, reuse the same instances from the static dictionary.
            if (!shipAssets.TryGetValue(f.Name, out object asset))
                shipAssets[f.Name] = asset = f.FieldType == typeof(Material) ? new Material { name = f.Name }
                    : new[] { new Texture { name = f.Name + "0" }, new Texture { name = f.Name + "1" }, new Texture { name = f.Name + "2" } };
            f.SetValue(v, asset);
        }
        return v;
    }

    // ---- "MainMenu": the shop
    static void MainMenu()
    {
        // The shop's PlayerManager is set to one ship, as is the rig's in "Main".
        Go("PlayerManager").AddComponent<PlayerManager>().shipsSize = 1;
        Go("Inventory").AddComponent<Inventory>();
        GameObject ship = Go("Ship");
        // In the shop the ship is both holder and plane, so the tier parts hang directly under
        // Ship, next to two parts for each weapon.
        PlaneCustomVisual look = Look(ship, ship, Parts("WeaponAPart", ship, 2), Parts("WeaponBPart", ship, 2), Parts("WeaponCPart", ship, 2));

        GameObject canvas = Go("Canvas");
        canvas.AddComponent<Canvas>();
        UIManager ui = Go("UIManager").AddComponent<UIManager>();
        ui._planeCustomVisual = look;
        // The loading slider is created inside the panel before the panel is hidden, so it stays
        // in the panel but is left out by Show until the panel is shown.
        ui.panelLoading = Go("PanelLoading", canvas);
        ui.sliderLoading = Sld("SliderLoading", ui.panelLoading);
        Hidden(ui.panelLoading);
        ui.panelQuit = Hidden(Go("PanelQuit", canvas));
        ui.panelIAP = Hidden(Go("PanelIAP", canvas));
        // The buy button's label is a child Text, so the button and its price text are separate
        // objects.
        ui.buttonBuyTotal = Btn("ButtonBuyTotal", canvas).GetComponent<Button>();
        ui.textTotalPrice = Txt("TextTotalPrice", ui.buttonBuyTotal.gameObject, "BUY ($0)");
        ui.textPlayerMoney = Txt("TextPlayerMoney", canvas);
        ui.skinB = Go("SkinBOffer", canvas);
        ui.skinC = Go("SkinCOffer", canvas);
        // Alerts sit on their own root canvas; each alert panel is hidden, and the canvas itself
        // is hidden once they are all built.
        ui.canvasAlerts = Go("CanvasAlerts");
        ui.canvasAlerts.AddComponent<Canvas>();
        ui.panelConfirmBuy = Hidden(Go("PanelConfirmBuy", ui.canvasAlerts));
        ui.textTotalPriceConfirm = Txt("TextTotalPriceConfirm", ui.panelConfirmBuy);
        ui.panelNotEnough = Hidden(Go("PanelNotEnough", ui.canvasAlerts));
        ui.textNotEnough = Txt("TextNotEnough", ui.panelNotEnough);
        ui.panelClearCart = Hidden(Go("PanelClearCart", ui.canvasAlerts));
        Hidden(ui.canvasAlerts);

        GameObject panelJets = Go("PanelJets", canvas);
        // The three arrays go by the same index: slider i is "SliderStat" plus stats[i] with
        // maximum maxLevels[i], so index 2 is SliderStatWeaponA with maximum 3 and Armor and
        // Shield go to 10.
        string[] stats = { "Armor", "Shield", "WeaponA", "WeaponB", "WeaponC" };
        float[] maxLevels = { 10, 10, 3, 3, 3 };
        // Slider and text arrays have five entries in the order of stats, and each slider starts
        // at 0.
        ui.sliderStats = new Slider[5];
        ui.textStatsLevel = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            ui.sliderStats[i] = Sld("SliderStat" + stats[i], panelJets, maxLevels[i]);
            ui.textStatsLevel[i] = Txt("TextStat" + stats[i], panelJets);
        }

        GameObject panelArmor = Go("PanelArmor", canvas), panelShield = Go("PanelShield", canvas);
        GameObject panelWeapons = Go("PanelWeapons", canvas), panelSkin = Go("PanelSkin", canvas);
        // Seven items in this order: armour, shield, weapons A, B and C, then skins A and B, the
        // two skins being the only items that can't be upgraded.
        ui.panelItems = new[] {
            Item("ItemArmor", panelArmor, ITEM_TYPES.ARMOR, ITEM_INDEX.A, true),
            Item("ItemShield", panelShield, ITEM_TYPES.SHIELD, ITEM_INDEX.A, true),
            Item("ItemWeaponA", panelWeapons, ITEM_TYPES.WEAPON, ITEM_INDEX.A, true),
            Item("ItemWeaponB", panelWeapons, ITEM_TYPES.WEAPON, ITEM_INDEX.B, true),
            Item("ItemWeaponC", panelWeapons, ITEM_TYPES.WEAPON, ITEM_INDEX.C, true),
            Item("ItemSkinA", panelSkin, ITEM_TYPES.SKIN, ITEM_INDEX.A, false),
            Item("ItemSkinB", panelSkin, ITEM_TYPES.SKIN, ITEM_INDEX.B, false),
        };
        // The visualiser is handed the same buy button that UIManager uses.
        Go("UpgradesVisualizer").AddComponent<UpgradesVisualizerUI>().buttonBuy = ui.buttonBuyTotal.gameObject;

        CategoryToggle tabs = Go("CategoryToggle", canvas).AddComponent<CategoryToggle>();
        // Each tab pairs a button with the panel it shows; the label is the name after "Button",
        // so ButtonWeapon reads WEAPON.
        tabs.buttonJets = Tab("ButtonJets", canvas); tabs.panelJets = panelJets;
        tabs.buttonWeapons = Tab("ButtonWeapon", canvas); tabs.panelWeapons = panelWeapons;
        tabs.buttonArmor = Tab("ButtonArmor", canvas); tabs.panelArmor = panelArmor;
        tabs.buttonShield = Tab("ButtonShield", canvas); tabs.panelShield = panelShield;
        tabs.buttonSkin = Tab("ButtonSkin", canvas); tabs.panelSkin = panelSkin;
    }

    static PanelItem Item(string name, GameObject parent, ITEM_TYPES type, ITEM_INDEX index, bool upgradable)
    {
        // Child names start from the item's name: ItemArmor has ItemArmorBuy with
        // ItemArmorBuyText, ItemArmorUpgrade, ItemArmorLevel and the LevelUp and LevelDown
        // buttons.
        GameObject g = Go(name, parent);
        PanelItem p = g.AddComponent<PanelItem>();
        p.itemType = type;
        p.itemIndex = index;
        p.upgradable = upgradable;
        p.buttonBuy = Btn(name + "Buy", g);
        p.textButtonBuy = Txt(name + "BuyText", p.buttonBuy);
        p.buttonUpgrade = Btn(name + "Upgrade", g);
        p.textButtonUpgrade = Txt(name + "UpgradeText", p.buttonUpgrade);
        // textItemLevel holds the label's GameObject, not its Text component.
        p.textItemLevel = Txt(name + "Level", g, "LEVEL").gameObject;
        p.buttonLevelUp = Btn(name + "LevelUp", g);
        p.buttonLevelDown = Btn(name + "LevelDown", g);
        return p;
    }

    static ButtonToggle Tab(string name, GameObject parent)
    {
        GameObject g = Btn(name, parent);
        // Substring(6) drops the six letters of "Button", so a tab name needs at least six
        // characters.
        Txt("Text", g, name.Substring(6).ToUpper());
        return g.AddComponent<ButtonToggle>();
    }

    // ---- "Main": a run
    static void MainScene()
    {
        MusicManager music = Go("_MusicManager").AddComponent<MusicManager>();
        // Normal, Obstacle and Boss each get their own three clips.
        music.Normal = Clips("Normal"); music.Obstacle = Clips("Obstacle"); music.Boss = Clips("Boss");

        // prefabs
        GameObject explosion = Prefab("Explosion");
        // The explosion prefab is shared by the player, the enemies, the bosses and their
        // attributes.
        explosion.AddComponent<ScaleOverTime>();
        // global:: names the Bullet type rather than this class's Bullet method; player shots do
        // 10 damage at speed 150 for 1.5 seconds, enemy shots 5 at 60 for 4.
        GameObject bullet = Bullet("Bullet", global::Bullet.BulletType.Player, 10f, 150f, 1.5f);
        GameObject enemyBullet = Bullet("EnemyBullet", global::Bullet.BulletType.Hostile, 5f, 60f, 4f);
        GameObject scorePop = Prefab("ScorePopOut");
        // Each pop-out prefab pairs a TextMesh with its own pop-out script.
        scorePop.AddComponent<TextMesh>(); scorePop.AddComponent<PopOutScore>();
        GameObject coinPop = Prefab("CoinPopOut");
        coinPop.AddComponent<TextMesh>(); coinPop.AddComponent<PopOutCoin>();
        GameObject pickupPop = Prefab("PickupPopOut");
        pickupPop.AddComponent<TextMesh>(); pickupPop.AddComponent<PopOutPickup>();
        // Drones have 20 health, score 10 and home in; minions have 10 health, score 5 and are
        // spawned only by the carrier boss.
        GameObject drone = Enemy("Drone", 20f, 10, explosion, scorePop);
        drone.AddComponent<homing>();
        GameObject minion = Enemy("Minion", 10f, 5, explosion, scorePop);

        // the player's rig
        GameObject rig = Go("PlayerRig", null, 0, 10, -5);
        // The rig starts at (0, 10, -5) and carries movement, upgrades, laser sight and camera
        // zoom, while the plane is its child.
        rig.AddComponent<PlayerManager>().shipsSize = 1;
        PlayerMovement move = rig.AddComponent<PlayerMovement>();
        // The plane is the object tagged "Player", at local z 5, which puts it at (0, 10, 0) in
        // the world.
        GameObject plane = Go("Plane01", rig, 0, 0, 5, "Player");
        plane.AddComponent<Rigidbody>();
        Sphere(plane, 1f);
        plane.AddComponent<MeshRenderer>();
        plane.AddComponent<PickupPlayer>();
        Player player = plane.AddComponent<Player>();
        // On death the plane explodes with force 200 over radius 10, then after 2 seconds falls
        // unparented with gravity in dark grey.
        player.explosion.doExplode = true; player.explosion.explosion.Add(explosion);
        player.explosion.enableForce = true; player.explosion.explosiveForce = 200f; player.explosion.explosionRadius = 10f; player.explosion.torque = 5f;
        player.destroyObject.delay = 2f; player.destroyObject.enableGravity = true; player.destroyObject.unparent = true;
        player.destroyObject.setColor = true; player.destroyObject.color = new Color(0.2f, 0.2f, 0.2f);
        // Components are named by string, so "Weapon" has to match the class name for weapons to
        // be removed on death.
        player.destroyComponents.delete = true; player.destroyComponents.component = new[] { "Weapon" };
        GameObject[] weapons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Local x is (i - 1) * 1.5, placing WeaponA, WeaponB and WeaponC at -1.5, 0 and 1.5
            // below the plane.
            weapons[i] = Go("Weapon" + "ABC"[i], plane, (i - 1) * 1.5f, -0.5f, 0);
            Weapon w = weapons[i].AddComponent<Weapon>();
            w.playerParent = rig.transform;
            // The loop index is cast to the enum, so the first three WeaponType values go to A, B
            // and C in that order.
            w.weaponType = (Weapon.WeaponType)i;
            w.bullet = bullet;
            w.fireRate = 0.1f;
            // Each weapon has two muzzles, 0.5 to either side and 1 unit ahead, named such as
            // MuzzleA1 and MuzzleA2.
            w.muzzles = new[] { Go("Muzzle" + "ABC"[i] + "1", weapons[i], -0.5f, 0, 1), Go("Muzzle" + "ABC"[i] + "2", weapons[i], 0.5f, 0, 1) };
            // Only WeaponC rotates; all three share the bullet prefab and the 0.1 fire rate.
            w.weaponRotation.rotateWeapon = i == 2;
            w.weaponRotation.rotationSpeed = 1f;
        }
        GameObject shield = Go("PlayerShield", plane, 0, 0, 0, "Shield");
        // The shield starts at zero scale; scaleFactor 4 and recharge rate 0.5 are set on its
        // script below.
        shield.transform.localScale = Vector3.zero;
        Sphere(shield, 1f);
        shield.AddComponent<MeshRenderer>();
        PlayerShield playerShield = shield.AddComponent<PlayerShield>();
        playerShield.scaleFactor = 4f; playerShield.shieldRechargeRate = 0.5f;
        playerShield.activateSFX = Clip("ShieldOn", 0.5f); playerShield.deactivateSFX = Clip("ShieldOff", 0.5f); playerShield.hitSFX = Clip("ShieldHit", 0.3f);
        GameObject reticle = Go("Reticle3D", rig, 0, 0, 20);
        reticle.AddComponent<MeshRenderer>();
        ReticleColour reticleColour = reticle.AddComponent<ReticleColour>();
        reticleColour.toColor = new Color(1, 0, 0); reticleColour.initColor = new Color(1, 1, 1);
        move.reticle3D = reticle.transform; move.reticle2D = Go("Reticle2D", rig).transform;
        move.forwardSpeed = 20f; move.boostSpeed = 40f; move.lookAtSpeed = 5f; move.moveToSpeed = 5f;
        move.zPosition = 20f; move.distanceFromReticle = 15f;
        move.sensitivity = new Vector2(1f, 1f); move.sensitivityRoll = 1f;
        // The reticle's box (x ±15, y ±8) is wider than the plane's (x ±10, y ±5).
        move.playerClamp = Box(-10, 10, -5, 5); move.reticleClamp = Box(-15, 15, -8, 8);
        LaserSight laser = rig.AddComponent<LaserSight>();
        laser.startingPos = plane.transform; laser.startWidth = 0.1f; laser.endWidth = 0.02f; laser.material = new Material { name = "Laser" };
        laser.startColor = new Color(1, 0, 0); laser.endColor = new Color(1, 0, 0, 0);
        // Each weapon tier is the one real weapon object, and materials and textures come from the
        // same shipAssets as in the shop.
        Look(rig, plane, new[] { weapons[0] }, new[] { weapons[1] }, new[] { weapons[2] });
        rig.AddComponent<UpgradeManager>();
        CameraSmoothZoom zoom = rig.AddComponent<CameraSmoothZoom>();
        zoom.zoom = 45f; zoom.speed = 3f;
        // These markers are children of the rig at z 150, 80 and 60, so they keep their distance
        // ahead as the rig moves.
        Go("Instantiate", rig, 0, 0, 150);
        Go("_Boss", rig, 0, 0, 80);
        Go("_Center", rig, 0, 0, 60);

        // The camera, tagged "MainCamera", sits at (0, 13, -17) outside the rig, and its
        // controller is given the rig.
        GameObject cameraGo = Go("Main Camera", null, 0, 13, -17, "MainCamera");
        Camera camera = cameraGo.AddComponent<Camera>();
        cameraGo.AddComponent<CameraController>().player = rig;

        // HUD
        GameObject canvas = Go("_PlayerCanvas");
        GameObject hud = Go("_InGameUI");
        InGameGUI gui = hud.AddComponent<InGameGUI>();
        gui._playerCanvas = canvas.AddComponent<Canvas>();
        // The pause panel starts hidden.
        gui.panelMenu = Hidden(Go("PanelPause", canvas));
        gui.playerHealth = Sld("SliderHealth", canvas);
        gui.playerShield = Sld("SliderShield", canvas);
        gui.playerScore = Txt("TextScore", canvas);
        gui.playerCoins = Txt("TextCoins", canvas);
        gui.playerDistance = Txt("TextDistance", canvas);
        gui.playerBestDistance = Txt("TextBestDistance", canvas);
        gui.powerUp = Go("ImagePowerUp", canvas).AddComponent<Image>();
        gui.fire1 = Btn("ButtonFire1", canvas); gui.fire2 = Btn("ButtonFire2", canvas); gui.fire3 = Btn("ButtonFire3", canvas);
        gui.slowMoButton = Btn("ButtonSlowMo", canvas);
        // The slow-motion button starts not interactable, so Show lists it with " off".
        gui.slowMoButton.GetComponent<Button>().interactable = false;
        gui.shieldButton = Btn("ButtonShield", canvas);
        // The damage flash is a prefab: a half-transparent red Image whose UIDamage is given that
        // same Image.
        gui._damageUI = Prefab("DamageFlash");
        Image flash = gui._damageUI.AddComponent<Image>();
        flash.color = new Color(1, 0, 0, 0.5f);
        gui._damageUI.AddComponent<UIDamage>()._image = flash;
        // This boss health slider is passed to both bosses through Boss.
        Slider bossHealth = Sld("SliderBossHealth", canvas);
        // Sensitivity runs from 0.5 to 5 and starts at 1; the roll slider has the same maximum and
        // start but keeps a minimum of 0.
        Slider sensitivity = Sld("SliderSensitivity", canvas, 5f, 1f);
        sensitivity.minValue = 0.5f;
        sensitivityAdjuster adjuster = sensitivity.gameObject.AddComponent<sensitivityAdjuster>();
        adjuster._playerMovement = move; adjuster._text = Txt("TextSensitivity", canvas);
        adjuster._sliderRoll = Sld("SliderRoll", canvas, 5f, 1f); adjuster._textRoll = Txt("TextRoll", canvas);

        UIManagerAlerts alerts = Go("_UIManagerAlerts").AddComponent<UIManagerAlerts>();
        gui._uiManagerAlerts = alerts;
        GameObject countdown = Go("TextCountdown", canvas);
        countdown.AddComponent<Text>();
        // The countdown's Text and timer share one hidden object, and the game-over dialog is
        // given the timer.
        countdownTimer timer = countdown.AddComponent<countdownTimer>();
        Hidden(countdown);
        GameObject dialog = Go("GameOverDialog", canvas);
        GameOverDialog over = dialog.AddComponent<GameOverDialog>();
        over.panelNotEnough = Hidden(Go("PanelContinueNotEnough", dialog));
        over.textNotEnough = Txt("TextContinueNotEnough", over.panelNotEnough);
        over._counteDownTimer = timer;
        over.textDistance = Txt("TextGameOverDistance", dialog);
        over.textDistanceReward = Txt("TextDistanceCoin", dialog);
        over.textCollectedCoins = Txt("TextCollectedCoins", dialog);
        over.textEnemyDestroyed = Txt("TextEnemiesKilled", dialog);
        over.textEnemyDestroyedMoney = Txt("TextEnemiesCoins", dialog);
        over.textTotalCoins = Txt("TextTotalCoins", dialog);
        over.textPlayerCoins = Txt("TextPlayerCoins", dialog);
        over.buttonMenu = Btn("ButtonMenu", dialog).GetComponent<Button>();
        over.buttonContinue = Btn("ButtonContinue", dialog).GetComponent<Button>();
        over.buttonRestart = Btn("ButtonRestart", dialog).GetComponent<Button>();
        // The dialog is hidden once all its texts and buttons exist, then handed to the alerts
        // manager.
        alerts.gameOverDialog = Hidden(dialog);

        // pickups and their targets on the HUD
        Go("_PickupsList");
        // The HUD targets are children of the camera: coins fly to the top right corner (1, 1),
        // other pickups to the top centre (0.5, 1).
        GameObject hudTargets = Go("_HUDTargets", cameraGo);
        MoveToScreenPosition coinTarget = Go("_CoinTarget", hudTargets).AddComponent<MoveToScreenPosition>();
        coinTarget.camera = camera; coinTarget.xAnchor = 1f; coinTarget.yAnchor = 1f;
        MoveToScreenPosition pickupTarget = Go("_PickupTarget", hudTargets).AddComponent<MoveToScreenPosition>();
        pickupTarget.camera = camera; pickupTarget.xAnchor = 0.5f; pickupTarget.yAnchor = 1f;
        PickupManager pickups = Go("_PickupManager").AddComponent<PickupManager>();
        pickups.chance = Chance.High;
        // The order counts: the drone's drops pick index 2, the one-coin pickup. Only max fire
        // power has a duration, 10.
        pickups.pickups = new[] {
            Pickup(PickUpType.HEALTH, 25f, 0f, "+25 HP", pickupPop),
            Pickup(PickUpType.SHIELD, 10f, 0f, "+10 Shield", pickupPop),
            Pickup(PickUpType.COIN, 1f, 0f, "+1", coinPop),
            Pickup(PickUpType.COIN_CHEST, 25f, 0f, "+25", coinPop),
            Pickup(PickUpType.MAX_FIRE_POWER, 0f, 10f, "MAX POWER", pickupPop),
            Pickup(PickUpType.BOMB, 0f, 0f, "BOMB", pickupPop),
            Pickup(PickUpType.SLOWMO, 0f, 0f, "SLOW MOTION", pickupPop),
        };
        // Drones drop only single coins; minions keep whatever the Target script starts with.
        drone.GetComponent<Target>().collectibles.collectibles = new[] { pickups.pickups[2] };

        // enemies and bosses
        Go("_TargetsManager").AddComponent<TargetsManager>();
        GameObject enemyManager = Go("_EnemyManager");
        EnemySpawner spawner = enemyManager.AddComponent<EnemySpawner>();
        // Drones are the only spawned enemy, every 3 seconds at distance 60.
        spawner.enemies = new[] { drone }; spawner.spawnInterval = 3f; spawner.spawnDistance = 60f;
        OnPlayersDeath onDeath = enemyManager.AddComponent<OnPlayersDeath>();
        onDeath.player = plane.transform;
        // When the player dies, the component named "EnemySpawner" is removed from this manager,
        // which ends spawning.
        onDeath.destroyComponents.destroy = true; onDeath.destroyComponents.component = new[] { "EnemySpawner" };
        BossController bosses = Go("_BossController").AddComponent<BossController>();
        bosses.bossMusicFX = Clip("BossIntro", 3f);
        // The carrier gets three critical points and the platform two.
        bosses.bosses = new[] { Carrier(bossHealth, enemyBullet, minion, explosion), Platform(bossHealth, enemyBullet, explosion) };

        // the track
        MapGenerator map = Go("_MapGenerator").AddComponent<MapGenerator>();
        map.enemyManager = enemyManager; map.bossSpawner = bosses; map.player = plane;
        map.MapSize = 100; map.InitialMaps = 3; map.MapsSpawnCount = 3; map.MapsSpawnTrigger = 2;
        // The open sea piece is one prefab, used by both map classes.
        GameObject seaOpen = Piece("SeaOpen");
        map.MapClasses = new[] {
            new MapClass {
                // The city class allows enemies but no boss; the canyon class allows a boss but no
                // enemies and has a narrower x range (±6) and a y range of -3 to 6.
                MapCountNormal = 3, MapCountSea = 2, MapSeaYOffset = -2f, allowEnemies = true, allowBoss = false, playerClamp = Box(-10, 10, -5, 5),
                MapNormal = new[] { Piece("CityBlock", true), Piece("CityPark") },
                MapNormalToSea = new[] { Piece("CityToSea") }, MapSeaToNormal = new[] { Piece("SeaToCity") },
                MapSeas = new[] { new MapSea { map = seaOpen }, new MapSea { map = Piece("SeaIsland"), singleSpawn = true } },
            },
            new MapClass {
                MapCountNormal = 2, MapCountSea = 3, MapSeaYOffset = -4f, allowEnemies = false, allowBoss = true, playerClamp = Box(-6, 6, -3, 6),
                MapNormal = new[] { Piece("CanyonPass", true) },
                MapNormalToSea = new[] { Piece("CanyonToSea") }, MapSeaToNormal = new[] { Piece("SeaToCanyon") },
                MapSeas = new[] { new MapSea { map = seaOpen }, new MapSea { map = Piece("SeaReef"), singleSpawn = true } },
            },
        };
    }

    // ---- "Prototype": the track prototype, a dummy flying over MapGen's pieces with a plane that
    // moves by the axes, and the touch and list tryouts
    static void Prototype()
    {
        MoverDummy dummy = Go("Dummy").AddComponent<MoverDummy>();
        dummy.speedInitial = 10f; dummy.speedBoost = 30f;
        // The plane is a child of the dummy, 1 unit up, and kept between -3 and 3.
        MoverPlayer mover = Go("DummyPlane", dummy.gameObject, 0, 1, 0).AddComponent<MoverPlayer>();
        mover.limitLeft = -3f; mover.limitRight = 3f;
        MapGen gen = Go("MapGen").AddComponent<MapGen>();
        gen.player = dummy.gameObject;
        gen.MapSize = 10; gen.InitialMaps = 3; gen.MapsSpawnCount = 2; gen.MapsSpawnTrigger = 1;
        gen.totalMapCount = 4; gen.totalSeaCount = 2;
        // MapGen takes single pieces for the changes between land and sea, unlike the arrays per
        // class in "Main".
        gen.MapPrefab = new[] { Piece("NormalPiece") }; gen.MapSeas = new[] { Piece("SeaPiece") };
        gen.MapNormalToSea = Piece("NormalToSeaPiece"); gen.MapSeaToNormal = Piece("SeaToNormalPiece");
        Go("TouchID").AddComponent<TouchID>();
        Go("ListTest").AddComponent<listTest>();
    }

    static GameObject Bullet(string name, Bullet.BulletType type, float damage, float speed, float lifeTime)
    {
        // Bullets are tagged "Bullet" and have a radius-0.5 collider, a shot clip named after the
        // prefab and a camera-facing sprite child.
        GameObject g = Prefab(name, "Bullet");
        Sphere(g, 0.5f);
        Bullet b = g.AddComponent<Bullet>();
        b.bulletType = type; b.damage = damage; b.explosiveForce = 50f; b.speed = speed; b.lifeTime = lifeTime;
        g.AddComponent<AudioSource>().clip = Clip(name + "Shot", 0.2f);
        Go(name + "Sprite", g).AddComponent<bulletCameraFacing>();
        return g;
    }

    static GameObject Enemy(string name, float health, int score, GameObject explosion, GameObject scorePop)
    {
        // Enemies are tagged "Target", have a radius-2 collider and deal 10 damage on collision.
        GameObject g = Prefab(name, "Target");
        g.AddComponent<Rigidbody>();
        Sphere(g, 2f);
        g.AddComponent<MeshRenderer>();
        Target t = g.AddComponent<Target>();
        t.basicParameters.health = health; t.basicParameters.score = score;
        t.basicParameters.type = Target.Type.Hostile; t.basicParameters.collidingDamage = 10f;
        t.explosion.doExplode = true; t.explosion.explosion.Add(explosion); t.explosion.explosionSFX = Clip("Boom", 1f);
        t.explosion.enableForce = true; t.explosion.explosiveForce = 100f; t.explosion.explosionRadius = 5f; t.explosion.torque = 2f;
        t.destroyObject.setColor = true; t.destroyObject.color = new Color(0.1f, 0.1f, 0.1f);
        // Drops and pooling are switched on here, while the drop list itself is set per enemy, as
        // for the drone.
        t.collectibles.doCollectibles = true; t.collectibles.doPool = true;
        t.scorePopOut._3DScoreText = scorePop;
        return g;
    }

    static GameObject Pickup(PickUpType type, float value, float duration, string text, GameObject popOut)
    {
        // The name comes from the enum, for example PickupHEALTH or PickupCOIN_CHEST.
        GameObject g = Prefab("Pickup" + type);
        Sphere(g, 3f);
        g.AddComponent<AudioSource>().clip = Clip("Pickup", 0.5f);
        PickUps p = g.AddComponent<PickUps>();
        p.pickUpType = type; p.value = value; p.duration = duration; p.rotationSpeed = 90f;
        // Each pickup has a rotation speed of 90, one mesh renderer and one particle child, both
        // handed over as arrays.
        p.meshRenderer = new[] { (MeshRenderer)g.AddComponent<MeshRenderer>() };
        p.particleGameObject = new[] { Go("Sparkle", g) };
        p.textPopOut._3DText = popOut; p.textPopOut.text = text;
        return g;
    }

    /// <summary>A map piece with its label; a land piece has a tower (an obstacle) and a coin.</summary>
    static GameObject Piece(string name, bool land = false)
    {
        GameObject g = Prefab(name);
        Go("MapLabel", g).AddComponent<TextMesh>();
        if (land)
        {
            // A land piece has a tower tagged "Obstacle" at (9, 8, 50) and a coin at (0, 10, 30),
            // both local to the piece.
            GameObject tower = Go("Tower", g, 9, 8, 50, "Obstacle");
            Sphere(tower, 3f);
            GameObject coin = Go("Coin", g, 0, 10, 30);
            Sphere(coin, 1.5f);
            Coins c = coin.AddComponent<Coins>();
            c.speed = 90f; c.coinPickupAudio = Clip("Coin", 0.3f);
        }
        return g;
    }

    static GameObject Boss(string name, Slider health, GameObject explosion, int points)
    {
        // Bosses are tagged "Boss" with a Target of health 1, while BossAttributes holds points *
        // 50: 150 for the carrier and 100 for the platform, equal to the summed health of its
        // critical points.
        GameObject g = Prefab(name, "Boss");
        g.AddComponent<Rigidbody>();
        Target t = g.AddComponent<Target>();
        t.boss = true; t.basicParameters.health = 1f; t.basicParameters.score = 500; t.basicParameters.type = Target.Type.Hostile;
        t.explosion.doExplode = true; t.explosion.explosion.Add(explosion);
        g.AddComponent<BossManager>().bossHealth = health;
        BossAttributes attributes = g.AddComponent<BossAttributes>();
        attributes.health = points * 50f; attributes.explosion = explosion;
        for (int i = 0; i < points; i++)
        {
            // Points are spaced 8 apart from -8: three points sit at -8, 0 and 8, two at -8 and 0.
            GameObject point = Go("CriticalPoint" + (i + 1), g, (i - 1) * 8f, 0, 0, "Target");
            point.AddComponent<Rigidbody>();
            Sphere(point, 3f);
            Target pt = point.AddComponent<Target>();
            pt.basicParameters.health = 50f; pt.basicParameters.score = 100; pt.basicParameters.type = Target.Type.Hostile;
            pt.destroyObject.setColor = true;
        }
        return g;
    }

    static GameObject Turret(string name, GameObject parent, float x, GameObject bullet)
    {
        // A turret sits 3 units up with a "_ShotSpawn" child 2 ahead; Platform finds that child by
        // this exact name.
        GameObject g = Go(name, parent, x, 3, 0);
        Go("_ShotSpawn", g, 0, 0, 2);
        BossWeapon w = g.AddComponent<BossWeapon>();
        w.bullet = bullet; w.aimingAudio = Clip("Aiming", 1f);
        // Turrets aim, warn for 0.5 seconds, fire every 0.2 seconds for 1 second, and then wait 1
        // second with aiming stopped.
        w.shotInterval = 3f; w.shotDuration = 1f; w.warningDuration = 0.5f; w.fireRate = 0.2f;
        w.turretRotationSpeed = 2f; w.delayAfterShoot = 1f; w.aim = true; w.stopAimingWhenShot = true;
        return g;
    }

    static GameObject Carrier(Slider health, GameObject bullet, GameObject minion, GameObject explosion)
    {
        GameObject g = Boss("Carrier", health, explosion, 3);
        g.AddComponent<CarrierMovement>();
        // The carrier's two turrets sit at x -12 and 12.
        Turret("Turret1", g, -12f, bullet);
        Turret("Turret2", g, 12f, bullet);
        GameObject door = Go("ShieldDoor", g, 0, -3, 0);
        Shield s = door.AddComponent<Shield>();
        s.shieldAudio = Clip("Door", 1f); s.laserAudio = Clip("Laser", 1f); s.minionAudio = Clip("Minion", 1f);
        s.shieldInterval = 4f; s.minionInterval = 1f; s.minionDuration = 2f; s.minionRate = 0.5f;
        s.enableShieldDelay = 1f; s.doorSpeed = 1f;
        // Minions leave from a point below and behind the shield door, and are all of the one
        // minion prefab.
        s.minionSpawnPosition = Go("MinionSpawn", door, 0, -2, -5).transform;
        s.minions = new[] { minion };
        return g;
    }

    static GameObject Platform(Slider health, GameObject bullet, GameObject explosion)
    {
        GameObject g = Boss("Platform", health, explosion, 2);
        PlatformBossMovement m = g.AddComponent<PlatformBossMovement>();
        GameObject pivot = Go("Pivot", g);
        m.pivotRotatePlatform = pivot; m.bullet = bullet;
        // The movement interval is given as a range from 2 to 4.
        m.movementIntervalRange.min = 2; m.movementIntervalRange.max = 4;
        m.rotationMoveInterval = 6f; m.rotationMoveDuration = 4f; m.platformRotationSpeed = 90; m.moveToCenterDuration = 2f;
        m.warningDurationBeforeShoot = 1f; m.shootingDuration = 2f; m.fireRate = 0.3f;
        m.turretFormation = new PlatformBossMovement.TurretFormation[2];
        for (int i = 0; i < 2; i++)
        {
            // The two turrets are children of the pivot at x -6 and 6 with angles -90 and 90, so
            // they turn with the platform's pivot.
            GameObject turret = Turret("PlatformTurret" + (i + 1), pivot, i == 0 ? -6f : 6f, bullet);
            m.turretFormation[i] = new PlatformBossMovement.TurretFormation { turret = turret, turretAngle = i == 0 ? -90f : 90f, shotPosition = turret.transform.Find("_ShotSpawn") };
        }
        return g;
    }
}
