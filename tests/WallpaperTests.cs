/*
 * Tests the Wallpaper scene's loading commands: a folder with layer and side pictures and
 * data.json, videos, missing pictures, broken data, the built-in wallpaper, saving and loading
 * back, gyro preferences, reloading the scene and switching to Preview, and the finger texture.
 * Unlike in Preview, loading a folder here applies data.json and sends a message to the Android
 * app, which the tests find in the captured console.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;

public class WallpaperTests : HostTest
{
    /// <summary>
    /// The values the layers start with, and keep when data.json is missing or unreadable; they
    /// differ from Preview's Zeros.
    /// </summary>
    const string Defaults = "0.03 0 0 0 0.2 2 ScreenEffect/NormalMod 0.03 0 0 0 -0.2 2 ScreenEffect/NormalMod 0 0 0 0 -0.8 0 ScreenEffect/NormalMod";

    [Fact]
    public void LoadsPicturesSidesAndSettings()
    {
        // Middle's weak, posx and posy keys are dropped, and both top.png and top.jpg are present.
        string path = Folder("paper", Data.Replace("\"weak\":0,\"posx\":0,\"posy\":0,", ""), "top.png", "top.jpg", "middle.jpg", "back.jpg", "on.jpg", "down.jpg", "left.jpg", "right.jpg");
        Host.Start("Wallpaper");
        Host.Step("LoadLocalResource " + path);
        // The png is chosen over the jpg for Top.
        Assert.Equal("top.png", Texture("Top"));
        Assert.Equal("middle.jpg", Texture("Middle"));
        Assert.Equal("back.jpg", Texture("Bottom"));
        // With all four side pictures present, the sides are shown.
        Assert.True(Get<Renderer>("Bottom/left").enabled);
        Assert.Equal("left.jpg", Texture("Bottom/left"));
        // The dropped keys still read as 0, matching Loaded, so a missing key here does not reset
        // the layers as it does in Preview.
        Assert.Equal(Loaded, AllValues());
        Assert.Equal(path, PlayerPrefs.GetString("wallpaperName"));
        // The stub engine prints the app message as an Android call.
        Assert.Contains("Android: com.unity3d.player.U3dPlayer.getUnityMessage", console.ToString());
    }

    [Fact]
    public void VideosPlayTellTheAppAndStop()
    {
        // TParticle.mp4 plays on Top and back.mp4 on Bottom.
        string path = Folder("video", null, "TParticle.mp4", "back.mp4");
        Host.Start("Wallpaper");
        Host.Step("LoadLocalResource " + path);
        foreach (string layer in new[] { "Top", "Bottom" })
        {
            VideoPlayer video = Get<VideoPlayer>(layer);
            Assert.True(video.enabled && video.isPlaying);
            Assert.StartsWith(path, video.url);
        }
        Assert.EndsWith("/back.mp4", Get<VideoPlayer>("Bottom").url);
        // Each video that starts sends one app message, two in all.
        Assert.Equal(2, console.ToString().Split("U3dPlayer.getUnityMessage").Length - 1);
        // stopVideo both stops and disables the two players.
        Host.Step("stopVideo");
        Assert.False(Get<VideoPlayer>("Top").enabled || Get<VideoPlayer>("Top").isPlaying);
        Assert.False(Get<VideoPlayer>("Bottom").enabled || Get<VideoPlayer>("Bottom").isPlaying);
    }

    [Fact]
    public void MissingPicturesFallBackAndThreeSidesHideAll()
    {
        // No layer pictures, no data.json, and three side pictures.
        string path = Folder("empty", null, "on.jpg", "down.jpg", "left.jpg");
        Host.Start("Wallpaper");
        Host.Step("LoadLocalResource " + path);
        // Missing pictures fall back to the built-in textures top, middle and back, and a warning
        // is logged.
        Assert.Equal("top", Texture("Top"));
        Assert.Equal("middle", Texture("Middle"));
        Assert.Equal("back", Texture("Bottom"));
        Assert.Contains("Warning: BackPicture cant be found", console.ToString());
        // The app is still told, even though pictures are missing.
        Assert.Contains("U3dPlayer.getUnityMessage", console.ToString());
        // With three sides given, every side is hidden.
        Assert.False(Get<Renderer>("Bottom/on").enabled || Get<Renderer>("Bottom/right").enabled);
        Assert.Equal(Defaults, AllValues());
    }

    [Fact]
    public void UnreadableDataGivesDefaults()
    {
        // Truncated JSON: the load goes on, and the values stay at Defaults.
        string path = Folder("broken", "{\"top\":", "back.jpg");
        Host.Start("Wallpaper");
        Host.Step("LoadLocalResource " + path);
        Assert.Equal(Defaults, AllValues());
    }

    [Fact]
    public void LoadsBuiltInWallpaper()
    {
        Host.Start("Wallpaper");
        Host.Step("LoadLocalResource1 ZHENGZE");
        Assert.Equal("back", Texture("Bottom"));
        Assert.Equal("middle", Texture("Middle"));
        Assert.Equal("top", Texture("Top"));
    }

    [Fact]
    public void SavedSettingsLoadBack()
    {
        string path = Folder("paper", Data, "back.jpg");
        string other = Folder("other", null);
        Host.Start("Wallpaper");
        Host.Step("LoadLocalResource " + path);
        // Saving twice to the same folder: the second save finds data.json already there and logs
        // the message checked below.
        Host.Step("SaveAllToJson " + other);
        Host.Step("SaveAllToJson " + other);
        string json = File.ReadAllText(Path.Combine(other, "data.json"));
        // Each number is written as a string with three decimals, in the order gain, weak, posx,
        // posy, speed, rotate, script.
        Assert.StartsWith("{\"top\":{\"gain\":\"0.500\",\"weak\":\"0.250\",\"posx\":\"1.000\",\"posy\":\"2.000\",\"speed\":\"0.300\",\"rotate\":\"4.000\",\"script\":\"ScreenEffect/Add\"},\"middle\":", json);
        Assert.Contains("文件已经存在，删除数据", console.ToString());
        string saved = AllValues();
        // A fresh scene loading the saved folder restores the same values.
        Host.Start("Wallpaper");
        Host.Step("LoadLocalResource " + other);
        Assert.Equal(saved, AllValues());
    }

    [Fact]
    public void GyroPreferencesApplyOnLoad()
    {
        string path = Folder("paper", null, "back.jpg");
        Host.Start("Wallpaper");
        // A rate that is not a number logs a FormatException and stores nothing.
        Host.Step("setGyroRate abc");
        Assert.Contains("Error: FormatException", console.ToString());
        Assert.False(PlayerPrefs.HasKey("gyroRate"));
        Host.Step("setGyroRate 30");
        Host.Step("setRotateRange 4");
        Host.Step("LoadLocalResource " + path);
        // Both preferences take effect only on the next load: a rate of 30 gives an interval of
        // 1/30 second, and the range becomes 4.
        Near(1 / 30f, Input.gyro.updateInterval);
        Assert.Equal(4, Get<gyroscope>("Setting").rotateRange);
    }

    [Fact]
    public void ReloadsSceneKeepingPreferencesAndStartsPreview()
    {
        Host.Start("Wallpaper");
        Host.Step("setRotateRange 4");
        GameObject top = GameObject.Find("Top");
        // ReLoadScene builds new objects in the same scene.
        Host.Step("ReLoadScene");
        Assert.NotSame(top, GameObject.Find("Top"));
        Assert.Equal("Wallpaper", SceneManager.GetActiveScene().name);
        // The range survives the reload as a float preference.
        Assert.Equal(4, PlayerPrefs.GetFloat("rotateRange"));
        Host.Step("StartPreview");
        Assert.Equal("Preview", SceneManager.GetActiveScene().name);
        // StartPreview switches scenes, and Preview's Main carries SetPreview.
        Assert.NotNull(Get<SetPreview>("Main"));
    }

    [Fact]
    public void FingerTextureAndSideReset()
    {
        string path = Folder("fx", null, "finger.png");
        Host.Start("Wallpaper");
        Host.Step("LoadFingerFx " + path + "/finger.png");
        // A missing file logs a warning and keeps the texture already loaded.
        Host.Step("LoadFingerFx " + path + "/missing.png");
        Assert.Equal("finger.png", Texture("Particle"));
        Assert.Contains("Warning: Particle cant be found", console.ToString());
        // LoadNormalSide gives the named side the built-in texture named top.
        Host.Step("LoadNormalSide Bottom/on");
        Assert.Equal("top", Texture("Bottom/on"));
    }
}
