using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh device, with the console captured and a folder of its own.
public abstract class HostTest : IDisposable
{
    protected readonly StringWriter console = new StringWriter();
    readonly string root = Directory.CreateTempSubdirectory("wallpaper").FullName;

    protected HostTest()
    {
        Console.SetOut(console);
        PlayerPrefs.DeleteAll();
        SystemInfo.supportsGyroscope = true;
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

    protected static void Near(float expected, float actual) => Assert.Equal(expected, actual, 0.01f);
}
