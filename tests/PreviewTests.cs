/*
 * Drives the Preview scene through Host commands: loading a wallpaper folder of pictures or
 * videos, applying and saving data.json, editing single values, time scale and fixed step, and the
 * messages it shares with the Wallpaper scene. Each test starts the scene with Host.Start, sends
 * string commands with Host.Step, then reads the layers back through the HostTest helpers, whose
 * AllValues joins seven values for each of Top, Middle and Bottom. Preview's commands call the
 * last layer Back while its object is named Bottom.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;

public class PreviewTests : HostTest
{
    /// <summary>
    /// What one layer reads after a settings file fails to apply: every number zero and the
    /// NormalMod shader.
    /// </summary>
    const string Zeros = "0 0 0 0 0 0 ScreenEffect/NormalMod";
    /// <summary>
    /// Layer names as the Set commands spell them, in AllValues order, so Back stands for the
    /// Bottom object.
    /// </summary>
    static readonly string[] layers = { "Top", "Middle", "Back" };
    /// <summary>
    /// Value names in the order AllValues prints them, so index i % 7 below matches the i-th word
    /// of that string.
    /// </summary>
    static readonly string[] values = { "Gain", "Weak", "Posx", "Posy", "Speed", "Rotate", "Shader" };

    [Fact]
    public void LoadsPicturesAndVideoWithoutDataOrApp()
    {
        // A full folder: Data, three layer pictures and all four side pictures.
        string pictures = Folder("pictures", Data, "top.jpg", "middle.png", "back.png", "on.jpg", "down.jpg", "left.jpg", "right.jpg");
        Host.Start("Preview");
        string before = AllValues();
        // Loading a folder in Preview sets the textures but leaves the values alone, even with a
        // data.json present, as the check against before shows.
        Host.Step("LoadLocalResource " + pictures);
        Assert.Equal("top.jpg", Texture("Top"));
        Assert.Equal("middle.png", Texture("Middle"));
        Assert.Equal("back.png", Texture("Bottom"));
        Assert.True(Get<Renderer>("Bottom/down").enabled);
        Assert.Equal("down.jpg", Texture("Bottom/down"));
        Assert.Equal(before, AllValues());

        // Both videos and only three side pictures, with no data.json.
        string video = Folder("video", null, "TParticle.mp4", "back.mp4", "on.jpg", "down.jpg", "left.jpg");
        Host.Step("LoadLocalResource " + video);
        VideoPlayer bottom = Get<VideoPlayer>("Bottom");
        Assert.True(bottom.enabled && bottom.isPlaying);
        Assert.Equal(video + "/back.mp4", bottom.url);
        // The TParticle video does not play on Top here, and with three sides given, every side is
        // hidden, so on and down both end up disabled.
        Assert.False(Get<VideoPlayer>("Top").isPlaying);
        Assert.False(Get<Renderer>("Bottom/on").enabled || Get<Renderer>("Bottom/down").enabled);
        // Preview sends no message to the app, unlike the Wallpaper scene.
        Assert.DoesNotContain("U3dPlayer", console.ToString());
    }

    [Fact]
    public void AppliesSettingsFileOrZeros()
    {
        string path = Folder("paper", Data);
        Host.Start("Preview");
        // SetJsonToPaper takes the path of the file itself, not its folder.
        Host.Step("SetJsonToPaper " + path + "/data.json");
        Assert.Equal(Loaded, AllValues());
        // Only back loses its posy key, yet all three layers read Zeros afterwards, so one missing
        // key resets every layer, not just its own.
        File.WriteAllText(path + "/data.json", Data.Replace("\"posy\":3,", ""));
        Host.Step("SetJsonToPaper " + path + "/data.json");
        Assert.Equal(Zeros + " " + Zeros + " " + Zeros, AllValues());
        Host.Step("SetTopGain 1");
        // A file that does not exist also resets Top, undoing the gain of 1 set just before.
        Host.Step("SetJsonToPaper " + path + "/missing.json");
        Assert.Equal(Zeros, Values("Top"));
    }

    [Fact]
    public void EachEditSetsOnlyItsOwnValue()
    {
        Host.Start("Preview");
        string[] expected = AllValues().Split(' ');
        // Twenty-one steps, three layers times seven values: i / 7 picks the layer and i % 7 the
        // value.
        for (int i = 0; i < 21; i++)
        {
            // Index 6 of each layer is the shader, so i = 6 sends "SetTopShader Mod6" and expects
            // "ScreenEffect/Mod6", while i = 0 sends "SetTopGain 1.5".
            string value = i % 7 == 6 ? "Mod" + i : (i + 1) + ".5";
            Host.Step("Set" + layers[i / 7] + values[i % 7] + " " + value);
            expected[i] = i % 7 == 6 ? "ScreenEffect/" + value : value;
            // Comparing the whole string after every step shows that no other value moved.
            Assert.Equal(string.Join(" ", expected), AllValues());
        }
    }

    [Fact]
    public void SavedEditsApplyInANewRun()
    {
        string path = Folder("paper", null);
        Host.Start("Preview");
        Host.Step("SetMiddleWeak 0.75");
        Host.Step("SetBackShader Glow");
        // SaveAllToJson takes a folder, writes data.json into it and records the folder under
        // wallpaperName.
        Host.Step("SaveAllToJson " + path);
        string saved = AllValues();
        string json = File.ReadAllText(path + "/data.json");
        // Numbers are saved as strings with three decimals, so a weak of 0.75 is written as
        // "0.750".
        Assert.Contains("\"middle\":{\"gain\":\"0.000\",\"weak\":\"0.750\"", json);
        // The shader is saved under its full name, ScreenEffect/ plus Glow.
        Assert.Contains("\"script\":\"ScreenEffect/Glow\"}}", json);
        Assert.Equal(path, PlayerPrefs.GetString("wallpaperName"));
        Host.Start("Preview");
        Host.Step("SetJsonToPaper " + path + "/data.json");
        Assert.Equal(saved, AllValues());
    }

    [Fact]
    public void TimeScaleFreezesAndFixedTimeStepsFaster()
    {
        Host.Start("Preview");
        // With time scale 0, gyro input turns nothing, Middle keeps its resting place of z 0.5,
        // and the camera intro never finishes, so Intro stays enabled.
        Host.Step("SetScaleTime 0");
        Vector3 camera = GameObject.Find("Main Camera").transform.position;
        Host.Step("gyro 0.5 -0.3 0");
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Setting").transform.localEulerAngles);
        Assert.Equal(new Vector3(0, 0, 0.5f), GameObject.Find("Middle").transform.localPosition);
        Assert.Equal(camera, GameObject.Find("Main Camera").transform.position);
        Assert.True(Get<Intro>("Main Camera").enabled);

        Host.Step("gyro 0 0 0");
        Host.Step("SetScaleTime 1");
        // With the fixed step halved to 0.01, a rate of -0.01 turns Setting as far as -0.02 does
        // at the default 0.02 in RuntimeTests.
        Host.Step("SetFixedTime 0.01");
        Host.Step("gyro 0 -0.01 0");
        Near(1, GameObject.Find("Setting").transform.localEulerAngles.x);
    }

    [Fact]
    public void SharesWallpaperSceneMessages()
    {
        string path = Folder("paper", null, "back.png");
        Host.Start("Preview");
        // Gyro preferences are set before the load and take effect on LoadLocalResource, as in the
        // Wallpaper scene.
        Host.Step("setGyroRate 30");
        Host.Step("setRotateRange 4");
        GameObject main = GameObject.Find("Main");
        // ReLoadScene builds fresh objects and stays in Preview.
        Host.Step("ReLoadScene");
        Assert.NotSame(main, GameObject.Find("Main"));
        Assert.Equal("Preview", SceneManager.GetActiveScene().name);
        Host.Step("LoadLocalResource " + path);
        // A rate of 30 becomes an update interval of 1/30 second.
        Near(1 / 30f, Input.gyro.updateInterval);
        Assert.Equal(4, Get<gyroscope>("Setting").rotateRange);
        // ZHENGZE names the built-in wallpaper, whose textures are named top, middle and back.
        Host.Step("LoadLocalResource1 ZHENGZE");
        Assert.Equal(new[] { "top", "middle", "back" }, new[] { "Top", "Middle", "Bottom" }.Select(Texture));
    }
}
