using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Scripts that no scene of the game holds, each in the smallest setup that its code needs.</summary>
public class LoneScriptTests : GameTest
{
    static T Lone<T>(string name) where T : Component
    {
        T script = null;
        Engine.RegisterScene(name, () => script = new GameObject(name).AddComponent<T>());
        Load(name, 0);
        return script;
    }

    [Fact]
    public void ListTestLogsItsThreeKeys()
    {
        Lone<listTest>("ListTest");
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { Frames(1); }
        finally { Console.SetOut(console); }
        string[] lines = log.ToString().Trim().Split('\n');
        Assert.Equal(3, lines.Length);
        foreach (string key in new[] { "ARMOR_A_8", "ARMOR_A_9", "ARMOR_A_10" }) Assert.Contains(key, lines[0] + lines[1] + lines[2]);
    }

    [Fact]
    public void MoversFollowInputAndTouchIsSortedIntoButtonsAndDirection()
    {
        MoverPlayer mover = Lone<MoverPlayer>("MoverPlayer");
        mover.limitLeft = -3f;
        mover.limitRight = 3f;
        Input.SetAxis("Horizontal", 1f);
        Input.SetAxis("Vertical", 1f);
        Frames(4);
        Assert.Equal(new Vector3(2f, 2.5f, 0f), mover.transform.localPosition);
        Frames(20);
        Assert.Equal(new Vector3(3f, 10f, 0f), mover.transform.localPosition);

        MoverDummy dummy = Lone<MoverDummy>("MoverDummy");
        dummy.speedInitial = 10f;
        dummy.speedBoost = 30f;
        Seconds(5f);
        Assert.Equal(50f, dummy.transform.position.z, 0);
        dummy.boost();
        Seconds(1f);
        Assert.Equal(80f, dummy.transform.position.z, 0);
        dummy.deboost();
        Seconds(1f);
        Assert.Equal(90f, dummy.transform.position.z, 0);

        Lone<TouchID>("TouchID");
        Input.touches = new[] { new Touch { fingerId = 3, position = new Vector2(1200, 100) }, new Touch { fingerId = 4, position = new Vector2(100, 600) } };
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { Frames(2); }
        finally { Console.SetOut(console); }
        Assert.Contains("finger id:3", log.ToString());
        Assert.Contains("buttons", log.ToString());
        Assert.Contains("direction", log.ToString());
    }
}
