using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh device, with the console captured and a folder of its own.
public abstract class HostTest : IDisposable
{
    /// <summary>
    /// Numbers are sometimes written as quoted strings; the loaders must read both forms to the
    /// same value.
    /// </summary>
    protected const string Data = "{\"top\":{\"gain\":0.5,\"weak\":\"0.25\",\"posx\":1,\"posy\":2,\"speed\":\"0.3\",\"rotate\":4,\"script\":\"ScreenEffect/Add\"},"
        + "\"middle\":{\"gain\":\"0.1\",\"weak\":0,\"posx\":0,\"posy\":0,\"speed\":-0.2,\"rotate\":2,\"script\":\"ScreenEffect/Mul\"},"
        + "\"back\":{\"gain\":0,\"weak\":0.5,\"posx\":0,\"posy\":3,\"speed\":-0.8,\"rotate\":0,\"script\":\"ScreenEffect/NormalMod\"}}";
    /// <summary>
    /// Data as AllValues prints it: per layer gain, weak, posx, posy, speed, rotate, script, in
    /// top, middle, back order.
    /// </summary>
    protected const string Loaded = "0.5 0.25 1 2 0.3 4 ScreenEffect/Add 0.1 0 0 0 -0.2 2 ScreenEffect/Mul 0 0.5 0 3 -0.8 0 ScreenEffect/NormalMod";
    protected readonly StringWriter console = new StringWriter();
    readonly string root = Directory.CreateTempSubdirectory("wallpaper").FullName;

    protected HostTest()
    {
        Console.SetOut(console);
        // Preferences such as wallpaperName, gyroRate and rotateRange would otherwise carry over
        // from the previous test.
        PlayerPrefs.DeleteAll();
        SystemInfo.supportsGyroscope = true;
        // A zero rate keeps a previous test's gyro turn from leaking into Start.
        Input.gyro.rotationRate = new Vector3(0, 0, 0);
        Time.fixedDeltaTime = 0.02f;
        Time.timeScale = 1;
    }

    public void Dispose() => Directory.Delete(root, true);

    // A wallpaper folder holding these files, and data.json when json is given.
    protected string Folder(string name, string json, params string[] files)
    {
        string path = Path.Combine(root, name);
        Directory.CreateDirectory(path);
        foreach (string file in files)
            File.WriteAllText(Path.Combine(path, file), "x");
        if (json != null)
            File.WriteAllText(Path.Combine(path, "data.json"), json);
        return path;
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Texture(string name) => Get<Renderer>(name).material.mainTexture?.name;

    // A layer's gain, weak, posx, posy, speed, rotate and shader.
    protected static string Values(string layer)
    {
        NewBehaviourScript shading = Get<NewBehaviourScript>(layer);
        MoveSpeed move = Get<MoveSpeed>(layer);
        return $"{shading.gain} {shading.WeakFactor} {shading.screenPos.x} {shading.screenPos.y} {move.speed} {move.rotationSpeed} {Get<Renderer>(layer).material.shader.name}";
    }

    /// <summary>
    /// The data's "back" layer lives on the object named Bottom.
    /// </summary>
    protected static string AllValues() => Values("Top") + " " + Values("Middle") + " " + Values("Bottom");

    protected static void Near(float expected, float actual) => Assert.Equal(expected, actual, 0.01f);
}
