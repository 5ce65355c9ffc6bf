/*
 * Loads a layered wallpaper from a folder on device storage into three scene objects named Top,
 * Middle and Bottom, and four side panels under Bottom. LoadLocalResource checks which files exist
 * for each layer. It then either prepares that layer's VideoPlayer or starts a coroutine that
 * reads an image through WWW, falling back to a bundled Resources texture when the read fails.
 * Movement and shader settings come from data.json in the same folder through SetJsonToPaper, and
 * SaveAllToJson writes the current settings back in the same shape. Gyroscope settings kept in
 * PlayerPrefs are applied by Init before loading, and SetLoadState calls a static Java method once
 * layers finish loading.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class SetTexture : MonoBehaviour
{
    static string paperResourcePath = "/storage/emulated/0/Android/data/com.unity.mynativeapp/files/PaperResource";
    static string path = "file://" + paperResourcePath;

    int numb;
    string[] menu = null;

    void Awake()
    {
    }

    /// <summary>
    /// Puts bundled textures from the Resources folder obj (for example obj + "/back") on the
    /// shared materials of the three layers, so every renderer using those material assets changes
    /// too.
    /// </summary>
    void LoadLocalResource1(string obj)
    {
        GameObject.Find("Bottom").GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture) Resources.Load(obj + "/back");
        GameObject.Find("Middle").GetComponent<Renderer>().sharedMaterial.mainTexture =
            (Texture) Resources.Load(obj + "/middle");
        GameObject.Find("Top").GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture) Resources.Load(obj + "/top");
    }

    void LoadLocalResource(string path)
    {
        Init();
        // A top video takes precedence over images: the player is enabled and prepared, and
        // playback starts in Vp_prepareCompleted once preparation ends.
        if (File.Exists(path + "/TParticle.mp4"))
        {
            VideoPlayer vp = GameObject.Find("Top").GetComponent<VideoPlayer>();
            vp.enabled = true;
            vp.url = path + "/TParticle.mp4";

            vp.prepareCompleted += Vp_prepareCompleted;
            vp.Prepare();
            Resources.UnloadUnusedAssets();
        }
        else
        {
            // Without a video, top.png is preferred; when neither file exists the jpg path is
            // still tried, its read fails and LoadTOP uses the bundled top texture.
            if (File.Exists(path + "/top.png"))
            {
                GameObject.Find("Top").GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadTOP(path + "/top.png"));
            }
            else
            {
                GameObject.Find("Top").GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadTOP(path + "/top.jpg"));
            }
        }

        // Same png-then-jpg choice for the middle layer, which has no video option.
        if (File.Exists(path + "/middle.png"))
            StartCoroutine(LoadMiddle(path + "/middle.png"));
        else
            StartCoroutine(LoadMiddle(path + "/middle.jpg"));


        // The back layer checks jpg before png, the reverse order of top and middle; if neither
        // exists the png read fails and LoadBack uses the bundled back texture.
        if (File.Exists(path + "/back.mp4"))
        {
            Debug.Log("Local Video Start");
            VideoPlayer bg = GameObject.Find("Bottom").GetComponent<VideoPlayer>();
            bg.enabled = true;
            bg.url = path + "/back.mp4";

            bg.prepareCompleted += Vp_prepareCompleted;
            bg.Prepare();
            Resources.UnloadUnusedAssets();
        }
        else
        {
            if (File.Exists(path + "/back.jpg"))
            {
                GameObject.Find("Bottom").GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadBack(path + "/back.jpg"));
            }
            else
            {
                GameObject.Find("Bottom").GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadBack(path + "/back.png"));
            }
        }


        // Side panels are shown only when all four jpg files exist; if any one is missing, all
        // four renderers are hidden.
        if (File.Exists(path + "/on.jpg") && File.Exists(path + "/down.jpg") && File.Exists(path + "/left.jpg") &&
            File.Exists(path + "/right.jpg"))
        {
            GameObject.Find("Bottom/on").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSide(path + "/on.jpg", "Bottom/on"));
            GameObject.Find("Bottom/down").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSide(path + "/down.jpg", "Bottom/down"));
            GameObject.Find("Bottom/left").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSide(path + "/left.jpg", "Bottom/left"));
            GameObject.Find("Bottom/right").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSide(path + "/right.jpg", "Bottom/right"));
        }
        else
        {
            GameObject.Find("Bottom/on").GetComponent<Renderer>().enabled = false;
            GameObject.Find("Bottom/down").GetComponent<Renderer>().enabled = false;
            GameObject.Find("Bottom/left").GetComponent<Renderer>().enabled = false;
            GameObject.Find("Bottom/right").GetComponent<Renderer>().enabled = false;
        }


        // Settings are applied at once while textures may still be loading; a missing or
        // unreadable data.json leads to the fixed defaults in SetJsonToPaper.
        SetJsonToPaper(path + "/data.json");

        // The folder is kept in PlayerPrefs, which persists between runs, so GetWallpaperName can
        // return it later.
        PlayerPrefs.SetString("wallpaperName", path);
    }

    /// <summary>
    /// Sends a fixed text to a static Java method, with JNI debug logging on; the using block
    /// disposes the Java class reference after the call. In one load it runs once for the back
    /// layer, after its video prepares or its image coroutine ends, and once more when the top
    /// layer is a video.
    /// </summary>
    static void SetLoadState()
    {
        AndroidJNIHelper.debug = true;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.U3dPlayer"))
        {
            jc.CallStatic("getUnityMessage", "==============Unity Send Message============");
        }
    }

    /// <summary>
    /// Shared by the top and bottom players: Play is called only after Prepare completes, so
    /// playback starts with a ready first frame.
    /// </summary>
    private void Vp_prepareCompleted(VideoPlayer source)
    {
        source.Play();
        SetLoadState();
    }

    private void Vp_TopFx(VideoPlayer source)
    {
        source.Play();
        SetLoadState();
    }

    //设置重力
    void Init()
    {
        // gyroRate is stored as updates per second, so a stored 50 gives an interval of 1 / 50 =
        // 0.02 s. rotateRange goes to the gyroscope component on the Setting object. Any
        // exception, such as a missing Setting object, is swallowed so loading continues.
        try
        {
            if (PlayerPrefs.HasKey("gyroRate"))
                Input.gyro.updateInterval = 1.0f / PlayerPrefs.GetFloat("gyroRate");
            if (PlayerPrefs.HasKey("rotateRange"))
            {
                GameObject.Find("Setting").GetComponent<gyroscope>().rotateRange = PlayerPrefs.GetFloat("rotateRange");
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Puts the image on the particle material of the Particle object; on failure only a warning is
    /// logged and the texture stays as it was.
    /// </summary>
    IEnumerator LoadFingerFx(string name)
    {
        WWW _www = new WWW("file:///" + name);
        // Yielding on the WWW resumes the coroutine after the read ends; error is null only on
        // success.
        yield return _www;
        if (_www.error == null)
        {
            GameObject.Find("Particle").GetComponent<ParticleSystemRenderer>().material.mainTexture = _www.texture;
            // Dispose frees the request once its texture is taken, and UnloadUnusedAssets then
            // frees textures nothing references any more, such as an earlier wallpaper image.
            _www.Dispose();
            Resources.UnloadUnusedAssets();
        }
        else
        {
            UnityEngine.Debug.LogWarning("Particle cant be found");
        }
    }

    /// <summary>
    /// Uses Renderer.material, which gives this renderer its own material copy, unlike the shared
    /// materials in LoadLocalResource1. A failed read puts the bundled ZHENGZE/top texture in
    /// place.
    /// </summary>
    IEnumerator LoadTOP(string name)
    {
        WWW _www = new WWW("file:///" + name);
        yield return _www;
        if (_www.error == null)
        {
            GameObject.Find("Top").GetComponent<Renderer>().material.mainTexture = _www.texture;
            _www.Dispose();
            Resources.UnloadUnusedAssets();
        }
        else
        {
            UnityEngine.Debug.LogWarning("TopPicture cant be found");
            GameObject.Find("Top").GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
        }
    }

    /// <summary>
    /// Same pattern as LoadTOP for the Middle object, falling back to ZHENGZE/middle.
    /// </summary>
    IEnumerator LoadMiddle(string name)
    {
        WWW _www = new WWW("file:///" + name);
        yield return _www;
        if (_www.error == null)
        {
            GameObject.Find("Middle").GetComponent<Renderer>().material.mainTexture = _www.texture;
            _www.Dispose();
            Resources.UnloadUnusedAssets();
        }
        else
        {
            UnityEngine.Debug.LogWarning("MiddlePicture cant be found");
            GameObject.Find("Middle").GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/middle");
        }
    }

    /// <summary>
    /// Unlike the other loaders, it calls SetLoadState after both success and failure, so the Java
    /// side is told the back layer is done either way.
    /// </summary>
    IEnumerator LoadBack(string name)
    {
        WWW _www = new WWW("file:///" + name);
        yield return _www;
        if (_www.error == null)
        {
            GameObject.Find("Bottom").GetComponent<Renderer>().material.mainTexture = _www.texture;
            _www.Dispose();
            Resources.UnloadUnusedAssets();
            SetLoadState();
        }
        else
        {
            UnityEngine.Debug.LogWarning("BackPicture cant be found");
            GameObject.Find("Bottom").GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/back");
            SetLoadState();
        }
    }

    /// <summary>
    /// obj is a scene path such as Bottom/on; a failed read falls back to the top layer's bundled
    /// texture, not a side-specific one.
    /// </summary>
    IEnumerator LoadSide(string name, string obj)
    {
        WWW _www = new WWW("file:///" + name);
        yield return _www;
        if (_www.error == null)
        {
            GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = _www.texture;
            _www.Dispose();
            Resources.UnloadUnusedAssets();
        }
        else
        {
            UnityEngine.Debug.LogWarning("SidePicture cant be found");
            GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
        }
    }


    void LoadNormalSide(string obj)
    {
        GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
    }

    /// <summary>
    /// Reloads the active scene by build index, which rebuilds every object in it from the scene
    /// data.
    /// </summary>
    void ReLoadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    string GetWallpaperName()
    {
        return PlayerPrefs.GetString("wallpaperName");
    }

    /// <summary>
    /// 读取json文件信息
    /// </summary>
    /// <returns>The json.</returns>
    /// <param name="filepath">Filepath.</param>
    JsonData ReadJsonData(string filepath)
    {
        JsonData jsonData;
        // Returns null when the file is missing; ReadJsonSetting then throws on its first lookup,
        // and SetJsonToPaper turns that into the defaults.
        if (!File.Exists(filepath))
        {
            return null;
        }

        // The whole file is read as text and parsed by LitJson into a tree that is indexed by key.
        FileStream fileStream = new FileStream(filepath, FileMode.Open);
        StreamReader streamReader = new StreamReader(fileStream);
        jsonData = JsonMapper.ToObject(streamReader.ReadToEnd());
        if (fileStream != null) fileStream.Close();
        if (streamReader != null) streamReader.Close();
        return jsonData;
    }

    /// <summary>
    /// Any exception while reading or applying data.json, such as a missing file, missing key or
    /// bad number, replaces all three layers' settings with fixed defaults. These overwrite any
    /// values ReadJsonSetting set before it failed.
    /// </summary>
    void SetJsonToPaper(string filepath)
    {
        try
        {
            ReadJsonSetting(filepath);
        }
        catch (Exception e)
        {
            // Defaults: top and middle get gain 0.03, rotation 2 and speeds 0.2 and -0.2; bottom
            // gets no gain or rotation and speed -0.8; all use ScreenEffect/NormalMod with zero
            // WeakFactor and screenPos.
            GameObject go1 = GameObject.Find("Top");

            go1.GetComponent<NewBehaviourScript>().gain = 0.03f;
            go1.GetComponent<NewBehaviourScript>().WeakFactor = 0f;
            go1.GetComponent<NewBehaviourScript>().screenPos.x = 0f;
            go1.GetComponent<NewBehaviourScript>().screenPos.y = 0f;
            go1.GetComponent<MoveSpeed>().speed = 0.2f;
            go1.GetComponent<MoveSpeed>().rotationSpeed = 2f;
            go1.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/NormalMod");


            GameObject go2 = GameObject.Find("Middle");
            go2.GetComponent<NewBehaviourScript>().gain = 0.03f;
            go2.GetComponent<NewBehaviourScript>().WeakFactor = 0f;
            go2.GetComponent<NewBehaviourScript>().screenPos.x = 0f;
            go2.GetComponent<NewBehaviourScript>().screenPos.y = 0f;
            go2.GetComponent<MoveSpeed>().speed = -0.2f;
            go2.GetComponent<MoveSpeed>().rotationSpeed = 2f;
            go2.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/NormalMod");

            GameObject go3 = GameObject.Find("Bottom");
            go3.GetComponent<NewBehaviourScript>().gain = 0f;
            go3.GetComponent<NewBehaviourScript>().WeakFactor = 0f;
            go3.GetComponent<NewBehaviourScript>().screenPos.x = 0f;
            go3.GetComponent<NewBehaviourScript>().screenPos.y = 0f;
            go3.GetComponent<MoveSpeed>().speed = -0.8f;
            go3.GetComponent<MoveSpeed>().rotationSpeed = 0f;
            go3.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/NormalMod");
        }
    }

    /// <summary>
    /// Expects top, middle and back objects, each with gain, speed, rotate and script keys. Values
    /// pass through ToString and float.Parse, so both JSON numbers and the quoted "0.030"-style
    /// strings SaveAllToJson writes are read.
    /// </summary>
    void ReadJsonSetting(string filepath)
    {
        JsonData jsonData = ReadJsonData(filepath);

        GameObject go1 = GameObject.Find("Top");

        go1.GetComponent<NewBehaviourScript>().gain = float.Parse(jsonData["top"]["gain"].ToString());
        // weak, posx and posy are optional, but the first failure skips the rest of this block: a
        // missing weak also leaves posx and posy unchanged.
        try
        {
            go1.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(jsonData["top"]["weak"].ToString());
            go1.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(jsonData["top"]["posx"].ToString());
            go1.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(jsonData["top"]["posy"].ToString());
        }
        catch
        {
        }

        go1.GetComponent<MoveSpeed>().speed = float.Parse(jsonData["top"]["speed"].ToString());
        go1.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(jsonData["top"]["rotate"].ToString());
        // script holds a shader name; Shader.Find returns null when no shader has that name.
        go1.GetComponent<Renderer>().material.shader = Shader.Find(jsonData["top"]["script"].ToString());


        GameObject go2 = GameObject.Find("Middle");

        go2.GetComponent<NewBehaviourScript>().gain = float.Parse(jsonData["middle"]["gain"].ToString());

        try
        {
            go2.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(jsonData["middle"]["weak"].ToString());
            go2.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(jsonData["middle"]["posx"].ToString());
            go2.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(jsonData["middle"]["posy"].ToString());
        }
        catch
        {
        }

        go2.GetComponent<MoveSpeed>().speed = float.Parse(jsonData["middle"]["speed"].ToString());
        go2.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(jsonData["middle"]["rotate"].ToString());
        go2.GetComponent<Renderer>().material.shader = Shader.Find(jsonData["middle"]["script"].ToString());


        GameObject go3 = GameObject.Find("Bottom");

        // The bottom layer's settings sit under the key back, matching its back.* file names.
        go3.GetComponent<NewBehaviourScript>().gain = float.Parse(jsonData["back"]["gain"].ToString());
        try
        {
            go3.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(jsonData["back"]["weak"].ToString());
            go3.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(jsonData["back"]["posx"].ToString());
            go3.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(jsonData["back"]["posy"].ToString());
        }
        catch
        {
        }

        go3.GetComponent<MoveSpeed>().speed = float.Parse(jsonData["back"]["speed"].ToString());
        go3.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(jsonData["back"]["rotate"].ToString());
        go3.GetComponent<Renderer>().material.shader = Shader.Find(jsonData["back"]["script"].ToString());
    }

    /// <summary>
    /// Writes the three layers' current settings in the shape ReadJsonSetting reads. filepath is
    /// the folder, and data.json is added to it. Numbers are stored as strings with three decimals,
    /// so a gain of 0.03 becomes "0.030".
    /// </summary>
    void SaveAllToJson(string filepath)
    {
        GameObject go2 = GameObject.Find("Middle");
        JsonData middle = new JsonData();
        middle["gain"] = go2.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        middle["weak"] = go2.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");
        middle["posx"] = go2.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        middle["posy"] = go2.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");
        middle["speed"] = go2.GetComponent<MoveSpeed>().speed.ToString("f3");
        middle["rotate"] = go2.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");
        middle["script"] = go2.GetComponent<Renderer>().material.shader.name;

        GameObject go3 = GameObject.Find("Bottom");
        JsonData back = new JsonData();
        back["gain"] = go3.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        back["weak"] = go3.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");
        back["posx"] = go3.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        back["posy"] = go3.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");
        back["speed"] = go3.GetComponent<MoveSpeed>().speed.ToString("f3");
        back["rotate"] = go3.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");
        back["script"] = go3.GetComponent<Renderer>().material.shader.name;

        GameObject go1 = GameObject.Find("Top");
        JsonData top = new JsonData();
        top["gain"] = go1.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        top["weak"] = go1.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");
        top["posx"] = go1.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        top["posy"] = go1.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");
        top["speed"] = go1.GetComponent<MoveSpeed>().speed.ToString("f3");
        top["rotate"] = go1.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");
        top["script"] = go1.GetComponent<Renderer>().material.shader.name;


        var data = new JsonData
        {
            ["top"] = top,
            ["middle"] = middle,
            ["back"] = back,
        };
        string str = data.ToJson();
        string json_str = ParseJsonData(str);
        CreateJsonFile(json_str, filepath + "/data.json");
    }

    /// <summary>
    /// 创建json文件
    /// </summary>
    /// <param name="jsonStr">数据</param>
    /// <param name="filepath">存储的路径</param>
    void CreateJsonFile(string jsonStr, string filepath)
    {
        // An existing file is deleted and created again, so the old contents are fully replaced;
        // CreateText writes UTF-8.
        StreamWriter sw;
        FileInfo file = new FileInfo(filepath);
        if (!file.Exists)
        {
            sw = file.CreateText();
            MonoBehaviour.print("文件不存在，创建数据");
        }
        else
        {
            file.Delete();
            MonoBehaviour.print("文件已经存在，删除数据");
            sw = file.CreateText();
        }

        sw.Write(jsonStr);
        sw.Close();
    }

    /// <summary>
    /// 转义data文件
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    string ParseJsonData(string json)
    {
        return new Regex(@"(?i)\\[uU]([0-9a-f]{4})")
            .Replace(json, m => ((char) Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }

    /// <summary>
    /// Returns full paths of the direct subfolders of MenuPath; Directory.GetDirectories throws
    /// when MenuPath does not exist.
    /// </summary>
    string[] GetPathMenu(string MenuPath)
    {
        string[] menu = Directory.GetDirectories(MenuPath, "*");

        return menu;
    }

    void StartPreview()
    {
        SceneManager.LoadScene("Preview");
    }

    /// <summary>
    /// Stored for Init to apply on the next load; text that is not a number makes float.Parse
    /// throw, and nothing is stored.
    /// </summary>
    void setGyroRate(string gyro)
    {
        PlayerPrefs.SetFloat("gyroRate", float.Parse(gyro));
    }

    /// <summary>
    /// Stored for Init, which copies it to the gyroscope component on the next load.
    /// </summary>
    void setRotateRange(string range)
    {
        PlayerPrefs.SetFloat("rotateRange", float.Parse(range));
    }

    /// <summary>
    /// A later LoadLocalResource enables each player again only when its layer has a video file.
    /// </summary>
    void stopVideo()
    {
        VideoPlayer topVideoPlayer = GameObject.Find("Top").GetComponent<VideoPlayer>();
        topVideoPlayer.Stop();
        topVideoPlayer.enabled = false;
        VideoPlayer backVideoPlayer = GameObject.Find("Bottom").GetComponent<VideoPlayer>();
        backVideoPlayer.Stop();
        backVideoPlayer.enabled = false;
    }
}
