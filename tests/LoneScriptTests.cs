/*
 * Runs scripts placed in the "Prototype" scene and checks them through their console output and
 * transforms. Log redirects Console.Out while frames run and restores it in a finally block, so a
 * frame that throws does not leave output captured.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The scripts that no game scene holds, in the start's "Prototype" scene.</summary>
public class LoneScriptTests : GameTest
{
    static string Log(int frames)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { Frames(frames); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void ListTestLogsItsThreeKeys()
    {
        // Loading with zero frames means the first frame, and whatever it logs, runs inside Log.
        Load("Prototype", 0);
        string[] keys = Array.FindAll(Log(1).Split('\n'), l => l.StartsWith("ARMOR_A_"));
        // Sorting is ordinal, so "ARMOR_A_10" comes before "ARMOR_A_8".
        Array.Sort(keys);
        Assert.Equal(new[] { "ARMOR_A_10", "ARMOR_A_8", "ARMOR_A_9" }, keys);
    }

    [Fact]
    public void MoversFollowInputAndTouchIsSortedIntoButtonsAndDirection()
    {
        Load("Prototype");
        MoverPlayer mover = Find<MoverPlayer>("DummyPlane");
        Input.SetAxis("Horizontal", 1f);
        Input.SetAxis("Vertical", 1f);
        Frames(4);
        // Four frames of full input give (2, 3, 0). Twenty more reach the right limit and a y of
        // 10, where movement stops.
        Assert.Equal(new Vector3(2f, 3f, 0f), mover.transform.localPosition);
        Frames(20);
        Assert.Equal(new Vector3(mover.limitRight, 10f, 0f), mover.transform.localPosition);

        MoverDummy dummy = Find<MoverDummy>("Dummy");
        Seconds(5f);
        float z = dummy.transform.position.z;
        Seconds(1f);
        Assert.Equal(z + dummy.speedInitial, dummy.transform.position.z, 0);
        dummy.boost();
        Seconds(1f);
        // Each second adds speedInitial, and boost adds speedBoost on top. After deboost the next
        // second adds only speedInitial again, so the totals build up.
        Assert.Equal(z + dummy.speedInitial + dummy.speedBoost, dummy.transform.position.z, 0);
        dummy.deboost();
        Seconds(1f);
        Assert.Equal(z + 2 * dummy.speedInitial + dummy.speedBoost, dummy.transform.position.z, 0);

        Input.touches = new[] { new Touch { fingerId = 3, position = new Vector2(1200, 100) }, new Touch { fingerId = 4, position = new Vector2(100, 600) } };
        string log = Log(2);
        Assert.Contains("finger id:3", log);
        // The logged x is the touch position divided by the screen width.
        Assert.Contains("x: " + 100f / Screen.width, log);
        Assert.Contains("buttons", log);
        Assert.Contains("direction", log);
    }
}
