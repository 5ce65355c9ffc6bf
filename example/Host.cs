// The example host: does the engine's part (builds the scenes in code and runs their frames) and the
// Android app's part (sends each step to Main as UnitySendMessage does), then prints the scene.
//   dotnet run --project example -- SCENE [STEP]...
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public static class Host
{
    /// <summary>
    /// Names of the three layer objects; Build creates them in this order at z = 0.5 * index, so
    /// Top is nearest the camera, and Print reads them back in the same order.
    /// </summary>
    static readonly string[] layers = { "Top", "Middle", "Bottom" };
    /// <summary>
    /// Names of the wall objects that Build puts under Bottom; Print finds each one by the path
    /// "Bottom/" + side.
    /// </summary>
    static readonly string[] sides = { "on", "down", "left", "right" };

    /// <summary>
    /// args[0] must be a scene name. Each further argument is one whole step and needs quoting when
    /// it contains spaces. Gyroscope support is switched on before the scene is built, so the
    /// scripts see it from their first frame.
    /// </summary>
    public static void Main(string[] args)
    {
        SystemInfo.supportsGyroscope = true;
        Start(args[0]);
        foreach (string step in args.Skip(1))
            Step(step);
        Print();
    }

    public static void Start(string scene)
    {
        // The build settings are a static list, so they are filled only on the first call; index 0
        // is Wallpaper and index 1 is Preview.
        if (SceneManager.buildSettings.Count == 0)
        {
            SceneManager.buildSettings.Add(("Wallpaper", Build<SetTexture>));
            SceneManager.buildSettings.Add(("Preview", Build<SetPreview>));
        }
        SceneManager.LoadScene(scene);
        // LoadScene only builds the objects. This second of frames runs their Awake, Start and
        // first updates.
        RunSecond();
    }

    // `gyro X Y Z`, `drag X1 Y1 X2 Y2`, or a message `Method [argument]` to Main.
    public static void Step(string step)
    {
        string[] words = step.Split(' ');
        // A word that is not a number counts as 0, so "gyro 1 x 2" sets (1, 0, 2).
        float[] numbers = words.Skip(1).Select(word => float.TryParse(word, out float number) ? number : 0).ToArray();
        if (words[0] == "gyro")
            Input.gyro.rotationRate = new Vector3(numbers[0], numbers[1], numbers[2]);
        else if (words[0] == "drag")
            Drag(new Vector3(numbers[0], numbers[1], 0), new Vector3(numbers[2], numbers[3], 0));
        else
            GameObject.Find("Main").SendMessage(words[0], words.Length > 1 ? step.Substring(words[0].Length + 1) : null);
        // Every step is followed by one second of frames so that coroutines and tweens it starts
        // can run.
        RunSecond();
    }

    /// <summary>
    /// Both scenes get the same objects and differ only in the behaviour T on Main. Bottom must
    /// exist before the walls are parented to it, and Top before Drag is added.
    /// </summary>
    static void Build<T>() where T : MonoBehaviour, new()
    {
        GameObject camera = new GameObject("Main Camera");
        // The camera sits at z = -0.5, so Top, Middle and Bottom are 0.5, 1 and 1.5 away from it.
        camera.transform.position = new Vector3(0, 0, -0.5f);
        camera.AddComponent<Camera>();
        camera.AddComponent<Intro>().cameraTransform = camera.transform;

        gyroscope setting = new GameObject("Setting").AddComponent<gyroscope>();
        setting.speedRot = 1;
        setting.gyroRate = 60;
        setting.rotateRange = 5;

        for (int i = 0; i < layers.Length; i++)
        {
            GameObject layer = new GameObject(layers[i]);
            layer.transform.localPosition = new Vector3(0, 0, 0.5f * i);
            layer.AddComponent<Renderer>();
            layer.AddComponent<VideoPlayer>();
            layer.AddComponent<NewBehaviourScript>();
            layer.AddComponent<MoveSpeed>();
        }
        foreach (string side in sides)
        {
            GameObject wall = new GameObject(side);
            wall.transform.parent = GameObject.Find("Bottom").transform;
            wall.AddComponent<Renderer>();
        }

        GameObject particle = new GameObject("Particle");
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<ParticleSystemRenderer>();
        GameObject.Find("Top").AddComponent<Drag>();

        new GameObject("Main").AddComponent<T>();
    }

    /// <summary>
    /// Puts the finger down at from, then moves it over ten frames of 1/60 s in equal steps. From
    /// (0, 0) to (100, 0) it passes 10, 20, … and reaches 100 on the tenth frame; the finger is
    /// lifted only after that.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        Input.mousePosition = from;
        PlayerLoop.Touch(true);
        for (int i = 1; i <= 10; i++)
        {
            Input.mousePosition = from + (to - from) * (i / 10f);
            PlayerLoop.Frame(1 / 60f);
        }
        PlayerLoop.Touch(false);
    }

    /// <summary>
    /// At a timeScale of 1 this is one second: 60 Updates and about 50 FixedUpdates at the default
    /// 0.02 s step.
    /// </summary>
    static void RunSecond()
    {
        for (int i = 0; i < 60; i++)
            PlayerLoop.Frame(1 / 60f);
    }

    /// <summary>
    /// Material properties that were never set print as 0, (0.000, 0.000) or an empty name.
    /// </summary>
    static void Print()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        foreach (string name in layers)
        {
            GameObject layer = GameObject.Find(name);
            NewBehaviourScript shading = layer.GetComponent<NewBehaviourScript>();
            MoveSpeed move = layer.GetComponent<MoveSpeed>();
            VideoPlayer video = layer.GetComponent<VideoPlayer>();
            Material mat = layer.GetComponent<Renderer>().material;
            Console.WriteLine($"{name}: texture {mat.mainTexture?.name}, shader {mat.shader?.name}, gain {shading.gain}, WeakFactor {shading.WeakFactor}, screenPos {shading.screenPos}, speed {move.speed}, rotationSpeed {move.rotationSpeed}");
            Console.WriteLine($"  localPosition {layer.transform.localPosition}, localEulerAngles {layer.transform.localEulerAngles}, video enabled {video.enabled}, url {video.url}, playing {video.isPlaying}");
            Console.WriteLine($"  _Gain {mat.GetFloat("_Gain")}, _Weaken {mat.GetFloat("_Weaken")}, _ScreenPos {mat.GetVector("_ScreenPos")}, _CameraVector {mat.GetVector("_CameraVector")}, _BlendTex {mat.GetTexture("_BlendTex")?.name}");
        }
        foreach (string side in sides)
        {
            Renderer wall = GameObject.Find("Bottom/" + side).GetComponent<Renderer>();
            Console.WriteLine($"Bottom/{side}: shown {wall.enabled}, texture {wall.material.mainTexture?.name}");
        }
        GameObject camera = GameObject.Find("Main Camera");
        GameObject particle = GameObject.Find("Particle");
        Console.WriteLine($"Setting: localEulerAngles {GameObject.Find("Setting").transform.localEulerAngles}, rotateRange {GameObject.Find("Setting").GetComponent<gyroscope>().rotateRange}");
        Console.WriteLine($"Camera: position {camera.transform.position}, Intro enabled {camera.GetComponent<Intro>().enabled}");
        Console.WriteLine($"Particle: position {particle.transform.position}, playing {particle.GetComponent<ParticleSystem>().isPlaying}, texture {particle.GetComponent<ParticleSystemRenderer>().material.mainTexture?.name}");
        Console.WriteLine($"Time: fixedDeltaTime {Time.fixedDeltaTime}, timeScale {Time.timeScale}, gyro updateInterval {Input.gyro.updateInterval}");
        // A key is printed only once it has been saved. wallpaperName is read as a string and the
        // others as floats.
        foreach (string key in new[] { "wallpaperName", "gyroRate", "rotateRange" }.Where(PlayerPrefs.HasKey))
            Console.WriteLine($"PlayerPrefs {key}: {(key == "wallpaperName" ? PlayerPrefs.GetString(key) : PlayerPrefs.GetFloat(key).ToString())}");
    }
}
