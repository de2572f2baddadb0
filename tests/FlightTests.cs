/*
 * Drives the "Main" and "Prototype" scenes frame by frame through the GameTest helpers and checks
 * flight, steering, banking, the follow camera, the laser, and how the track generators lay and
 * remove pieces. Most tests load a scene and call Calm so spawned enemies stay out of the way.
 * They then set axes or touches on the simulated Input, advance time with Seconds or Frames at 60
 * frames per second, and compare positions against ranges. Track tests instead fix forwardSpeed at
 * 60, make the player invincible, and find pieces by the index each laid piece is named with.
 * FlyOver and Marked swap in a single map class built from marker prefabs, so the order of piece
 * kinds can be read back as text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlightTests : GameTest
{
    /// <summary>
    /// Looked up again on every access, so it always refers to the PlayerRig of the scene currently
    /// loaded.
    /// </summary>
    PlayerMovement Move { get { return Find<PlayerMovement>("PlayerRig"); } }

    [Fact]
    public void PlaneFliesForwardAndFollowsTheReticle()
    {
        Load("Main");
        Calm();
        Transform rig = GameObject.Find("PlayerRig").transform;
        // The baseline z lets the test measure distance flown rather than absolute position.
        float z = rig.position.z;
        Input.SetAxis("Mouse X", 3f);
        Seconds(2f);
        // Two seconds is 120 frames, and the 38–42 range accepts about 20 units per second of
        // forward flight.
        Assert.InRange(rig.position.z - z, 38f, 42f);
        // A Mouse X axis of 3 held for two seconds is expected to carry the reticle to about 15 on
        // x, with the plane pinned at its clamp's maxX (compared at zero decimal places).
        Assert.InRange(Move.reticle3D.localPosition.x, 15f, 15.5f);
        Assert.Equal(Move.playerClamp.maxX, Plane.localPosition.x, 0);

        Move.DoBoost();
        z = rig.position.z;
        Seconds(2f);
        // After DoBoost the same two seconds must cover 70–80 units, roughly twice the unboosted
        // distance.
        Assert.InRange(rig.position.z - z, 70f, 80f);
    }

    [Fact]
    public void TouchSteersOutsideTheButtonsAndInversionFlips()
    {
        Load("Main");
        Calm();
        // The test expects this touch position to leave the reticle at 0, even with a 50-pixel
        // drag.
        Input.touches = new[] { new Touch { position = new Vector2(1200, 100), deltaPosition = new Vector2(50, 0) } };
        Seconds(0.5f);
        Assert.Equal(0f, Move.reticle3D.localPosition.x);

        // The following asserts expect the slider value 2 to reach both Move.sensitivity.x and the
        // TextSensitivity label.
        Program.Run(new[] { "slide", "SliderSensitivity", "2" });
        // A one-pixel drag at a steering position; with sensitivity 2 the reticle should move a
        // small positive amount, 0.1 to 1, over three frames.
        Input.touches = new[] { new Touch { position = new Vector2(200, 500), deltaPosition = new Vector2(1, 0) } };
        Frames(3);
        Assert.Equal(2f, Move.sensitivity.x);
        Assert.Equal("2", Text("TextSensitivity"));
        float x = Move.reticle3D.localPosition.x;
        Assert.InRange(x, 0.1f, 1f);

        // Inverting the x axis must reverse the same drag, so the reticle ends left of where it
        // was.
        Move.invertAxes.xAxis = true;
        Frames(3);
        Assert.True(Move.reticle3D.localPosition.x < x);
    }

    [Fact]
    public void BankingStaysWithinItsLimitsAndLevelsOut()
    {
        Load("Main");
        Calm();
        Input.SetAxis("Horizontal", 1f);
        // A very large Mouse X value pushes the reticle far to one side, so the bank reaches its
        // limit within a second.
        Input.SetAxis("Mouse X", 2000f);
        Seconds(1f);
        float bank = Plane.rotation.eulerAngles.z;
        // eulerAngles.z is reported in 0–360, so a bank of 10 to 30 degrees the other way reads
        // 330–350.
        Assert.InRange(bank, 330f, 350f);
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Mouse X", 0f);
        Seconds(6f);
        bank = Plane.rotation.eulerAngles.z;
        // Level means within one degree of 0, which after wrapping may read just under 360.
        Assert.True(bank < 1f || bank > 359f);
        Input.SetAxis("Horizontal", -1f);
        Input.SetAxis("Mouse X", -2000f);
        Seconds(1f);
        // The opposite input must bank the other way by 10–31 degrees, mirroring the first limit.
        Assert.InRange(Plane.rotation.eulerAngles.z, 10f, 31f);
    }

    [Fact]
    public void CameraLaserReticleAndMoversFollowTheRun()
    {
        Load("Main");
        Calm();
        Seconds(1f);
        Transform camera = GameObject.Find("Main Camera").transform;
        // After one second of flight the camera trails the rig by 12 units on z, checked to three
        // decimals.
        Assert.Equal(GameObject.Find("PlayerRig").transform.position.z - 12f, camera.position.z, 3);
        LineRenderer laser = Find<LineRenderer>("PlayerRig");
        // The laser line runs from the plane to the world position of the 3D reticle.
        Assert.Equal(Plane.position, laser.positions[0]);
        Assert.Equal(Move.reticle3D.position, laser.positions[1]);
        // The coin target must sit within half a unit of the viewport's top-right corner at a
        // depth of 10.
        Vector3 corner = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, 10f));
        Assert.InRange(Vector3.Distance(corner, GameObject.Find("_CoinTarget").transform.position), 0f, 0.5f);

        // The first enemy prefab is placed 30 units ahead of the reticle and registered by hand,
        // because Calm disabled the spawner.
        GameObject drone = Spawn(Find<EnemySpawner>("_EnemyManager").enemies[0], Move.reticle3D.position + Vector3.forward * 30f);
        TargetsManager.AddTarget(drone);
        float droneZ = drone.transform.position.z;
        Seconds(1f);
        // With a target ahead, the reticle material is expected to turn translucent red.
        Assert.Equal(new Color(1, 0, 0, 0.6f), Find<MeshRenderer>("Reticle3D").material.color);
        // The drone is expected to move about 3 units along z in one second.
        Assert.InRange(drone.transform.position.z - droneZ, 2.9f, 3.1f);
        Find<Weapon>("WeaponA").FireDown();
        Seconds(0.5f);
        Transform sprite = GameObject.Find("Bullet(Clone)").transform.Find("BulletSprite");
        // A dot product near 1 means the bullet sprite's forward axis points along the line from
        // the camera to the sprite.
        Assert.InRange(Vector3.Dot(sprite.forward, (sprite.position - camera.position).normalized), 0.999f, 1.001f);

        GameObject blast = Spawn(Find<Player>("Plane01").explosion.explosion[0], Vector3.zero);
        Seconds(0.2f);
        // The explosion prefab is expected to have grown to a scale of 1.3–1.45 after 0.2 seconds.
        Assert.InRange(blast.transform.localScale.x, 1.3f, 1.45f);
    }

    [Fact]
    public void TrackLaysPiecesAheadAndDestroysPassedOnes()
    {
        // The plain LoadScene runs no frame, so forwardSpeed and invincibility are set before the
        // first frame runs.
        Engine.LoadScene("Main");
        Move.forwardSpeed = 60f;
        PlayerManager.SetInvincibility(true);
        Frames(1);
        MapGenerator map = Find<MapGenerator>("_MapGenerator");
        MapClass first = map.GetMapClass;
        // Each laid piece is a root object named by its index, so the opening pieces are "0" up to
        // InitialMaps - 1.
        for (int i = 0; i < map.InitialMaps; i++) Assert.NotNull(GameObject.Find(i.ToString()));
        Assert.Equal("0", GameObject.Find("0").transform.Find("MapLabel").GetComponent<TextMesh>().text);
        // The first map class decides whether enemies spawn and supplies the player's clamp by
        // reference.
        Assert.Equal(first.allowEnemies, Find<EnemySpawner>("_EnemyManager").enabled);
        Assert.Same(first.playerClamp, Move.playerClamp);
        Dictionary<int, char> heights = new Dictionary<int, char>();
        // 480 frames is eight seconds at speed 60. Each frame records every one of the first nine
        // pieces still alive as N at y 0 and S otherwise, so the last height seen wins.
        for (int f = 0; f < 480; f++)
        {
            Frames(1);
            for (int i = 0; i < 9; i++)
                if (GameObject.Find(i.ToString()) is GameObject piece) heights[i] = piece.transform.position.y == 0 ? 'N' : 'S';
        }
        // Expected heights are one S piece, then MapCountNormal level pieces, then 1 + MapCountSea
        // others. For example, counts 3 and 2 would read SNNNSSS.
        string stretch = "S" + new string('N', first.MapCountNormal) + new string('S', 1 + first.MapCountSea);
        Assert.Equal(stretch, string.Concat(Enumerable.Range(0, stretch.Length).Select(i => heights[i])));
        // By the end, pieces flown past are destroyed while piece 7 still exists at z 700.
        Assert.Null(GameObject.Find("0"));
        Assert.Null(GameObject.Find("3"));
        Assert.NotNull(GameObject.Find("7"));
        Assert.Equal(700f, GameObject.Find("7").transform.position.z);
    }

    /// <summary>
    /// Builds a prefab named mark + "Piece". It has a MapLabel child with a TextMesh for the
    /// generator to write into, and a child named exactly mark that FlyOver looks for to tell kinds
    /// apart.
    /// </summary>
    static GameObject Marked(string mark)
    {
        GameObject g = Engine.Prefab(new GameObject(mark + "Piece"));
        new GameObject("MapLabel").transform.SetParent(g.transform);
        g.transform.Find("MapLabel").gameObject.AddComponent<TextMesh>();
        new GameObject(mark).transform.SetParent(g.transform);
        return g;
    }

    /// <summary>
    /// Flies over a track of one class of marked pieces and names each of the first 16 pieces laid
    /// ("-" when raised); alive is the most pieces alive at once.
    /// </summary>
    Dictionary<int, string> FlyOver(int initialMaps, int countNormal, int countSea, MapSea[] seas, int frames, out int alive)
    {
        Engine.LoadScene("Main");
        Move.forwardSpeed = 60f;
        PlayerManager.SetInvincibility(true);
        MapGenerator map = Find<MapGenerator>("_MapGenerator");
        // These settings are overridden after the scene loads but before its first frame, so every
        // piece comes from this one class, with sea pieces offset by -2 in y.
        map.InitialMaps = initialMaps;
        map.MapClasses = new[] { new MapClass {
            MapCountNormal = countNormal, MapCountSea = countSea, MapSeaYOffset = -2f, playerClamp = Move.playerClamp,
            MapNormal = new[] { Marked("N") }, MapNormalToSea = new[] { Marked("NS") }, MapSeaToNormal = new[] { Marked("SN") }, MapSeas = seas } };
        Dictionary<int, string> kinds = new Dictionary<int, string>();
        alive = 0;
        for (int f = 0; f < frames; f++)
        {
            Frames(1);
            // Pieces are counted as root objects whose names parse as integers, and the highest
            // count over all frames goes to alive.
            alive = System.Math.Max(alive, Engine.Scene().Count(g => g.transform.parent == null && int.TryParse(g.name, out _)));
            for (int i = 0; i < 16; i++)
            {
                GameObject piece = GameObject.Find(i.ToString());
                // Only the first sighting of each index is kept, so the kind and height recorded
                // are those seen when the piece first appeared.
                if (piece == null || kinds.ContainsKey(i)) continue;
                foreach (string mark in new[] { "N", "NS", "SN", "Once", "S" })
                    if (piece.transform.Find(mark) != null) kinds[i] = mark + (piece.transform.position.y == -2f ? "-" : "");
            }
        }
        return kinds;
    }

    [Fact]
    public void StretchesFollowTheirThemeBoundariesWithSingleSpawnSeasOnce()
    {
        // Three opening pieces, five normal and three sea pieces per stretch, over 3600 frames (60
        // s). The sea list has a single-spawn "Once" piece and a repeatable "S" one.
        Dictionary<int, string> kinds = FlyOver(3, 5, 3, new[] { new MapSea { map = Marked("Once"), singleSpawn = true }, new MapSea { map = Marked("S") } }, 3600, out int alive);
        // The track opens with a sea-to-normal piece at -2, five normal pieces, and then a
        // normal-to-sea piece at -2.
        Assert.Equal("SN- N N N N N NS-", string.Join(" ", new[] { 0, 1, 2, 3, 4, 5, 6 }.Select(i => kinds[i])));
        List<string> seas = new List<string> { kinds[7], kinds[8], kinds[9] };
        // The three sea slots must hold the single-spawn piece exactly once and the repeatable one
        // twice.
        Assert.Single(seas, "Once-");
        Assert.Equal(2, seas.FindAll(k => k == "S-").Count);
        Assert.Equal("SN-", kinds[10]);
        // At most 3 + MapsSpawnCount pieces may be alive at any moment.
        Assert.InRange(alive, 1, 3 + Find<MapGenerator>("_MapGenerator").MapsSpawnCount);

        // With five opening pieces and three normal per stretch, the expected string has four
        // normal pieces before the two seas.
        kinds = FlyOver(5, 3, 2, new[] { new MapSea { map = Marked("S") } }, 1200, out alive);
        Assert.Equal("SN- N N N N NS- S- S- SN-", string.Join(" ", Enumerable.Range(0, 9).Select(i => kinds[i])));
    }

    [Fact]
    public void LivingBossKeepsTheTrackOnBossClasses()
    {
        Engine.LoadScene("Main");
        Move.forwardSpeed = 60f;
        PlayerManager.SetInvincibility(true);
        Frames(1);
        BossController bosses = Find<BossController>("_BossController");
        bosses.SpawnBoss();
        // The boss takes about five seconds to appear, so it must exist 5.1 s after SpawnBoss.
        Seconds(5.1f);
        Assert.NotNull(bosses.GetSpawnedBoss);
        MapGenerator map = Find<MapGenerator>("_MapGenerator");
        HashSet<MapClass> seen = new HashSet<MapClass>();
        // After a further 16 s, 900 frames (15 s) collect every map class the generator reports.
        // Each class must allow bosses while the boss lives.
        Seconds(16f);
        for (int f = 0; f < 900; f++)
        {
            Frames(1);
            seen.Add(map.GetMapClass);
        }
        Assert.NotNull(bosses.GetSpawnedBoss);
        Assert.All(seen, c => Assert.True(c.allowBoss));
    }

    [Fact]
    public void SimpleGeneratorLaysNormalThenSeaPieces()
    {
        // Pieces are 10 units apart. With 3 opening pieces, four normal pieces come before the sea
        // stretch; with 6, six do.
        Assert.Equal("Normal@0 Normal@10 Normal@20 Normal@30 NormalToSea@40 Sea@50 Sea@60 SeaToNormal@70", SimpleTrack(3, 8));
        Assert.Equal("Normal@0 Normal@10 Normal@20 Normal@30 Normal@40 Normal@50 NormalToSea@60 Sea@70 Sea@80 SeaToNormal@90", SimpleTrack(6, 10));
    }

    /// <summary>The first pieces that MapGen lays in "Prototype" from initialMaps opening ones, as kind@z.</summary>
    static string SimpleTrack(int initialMaps, int pieces)
    {
        Engine.LoadScene("Prototype");
        Find<MapGen>("MapGen").InitialMaps = initialMaps;
        // The wait is pieces - 0.5 seconds, for example 7.5 s or 450 frames for 8 pieces, for that
        // many pieces to be laid.
        Seconds(pieces - 0.5f);
        List<string> laid = new List<string>();
        for (int i = 0; i < pieces; i++)
        {
            // Each piece is found through its MapLabel text, so order comes from the label index,
            // not scene order. The parent's name minus "Piece(Clone)" gives the kind.
            TextMesh label = Engine.Scene().Find(g => g.name == "MapLabel" && g.GetComponent<TextMesh>().text == i.ToString()).GetComponent<TextMesh>();
            laid.Add(label.transform.parent.name.Replace("Piece(Clone)", "") + "@" + label.transform.parent.position.z);
        }
        return string.Join(" ", laid);
    }
}
