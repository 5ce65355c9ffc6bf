/*
 * Configures three layered objects named Top, Middle and Bottom from a folder of images and a JSON
 * settings file. It also exposes one-argument setters for each layer's shader and for the fields
 * of its NewBehaviourScript and MoveSpeed components. LoadLocalResource picks a png or jpg for
 * each layer (and an mp4 video for Bottom) and starts coroutines that load them through file URLs,
 * falling back to textures under Resources/ZHENGZE on error. ReadJsonSetting and SaveAllToJson use
 * the same top, middle and back keys, so a saved file loads back into the same fields. Gyro
 * settings are kept in PlayerPrefs and applied by Init at the next load.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Video;
using LitJson;
using UnityEngine.SceneManagement;

public class SetPreview : MonoBehaviour
{
    /// <summary>
    /// Assigns textures from Resources by folder name to each layer's shared material; the loop
    /// index only chooses which layer a pass handles.
    /// </summary>
    void LoadLocalResource1(string obj)
    {

        
        for (int i = 0; i <= 3; i++)
        {
            switch (i)
            {
                case 0:

                    // sharedMaterial changes the material asset itself, so every renderer using it
                    // changes, and in the editor the change outlasts play mode.
                    GameObject.Find("Bottom").GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture)Resources.Load(obj+"/back");
                    break;

                case 1:

                    GameObject.Find("Middle").GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture)Resources.Load(obj + "/middle");
                    break;

                case 2:

                    GameObject.Find("Top").GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture)Resources.Load(obj + "/top");
                    break;

            }


        }
    }

    /// <summary>
    /// Loads a wallpaper from a folder on disk. Init runs first so stored gyro settings apply
    /// before any texture arrives. For Top and Middle a png is used when present; otherwise the jpg
    /// path is tried, and if that is missing too the coroutine's fallback texture is used.
    /// </summary>
    void LoadLocalResource(string path)
    {
        Init();

        if (File.Exists(path + "/top.png"))
        {
            StartCoroutine(LoadTOP(path + "/top.png"));
           
        }
        else
        {
            StartCoroutine(LoadTOP(path + "/top.jpg"));
        }

        if (File.Exists(path + "/middle.png"))
        {
            StartCoroutine(LoadMiddle(path + "/middle.png"));
        }
        else
        {
            StartCoroutine(LoadMiddle(path + "/middle.jpg"));
        }

        // An mp4 back layer plays through Bottom's VideoPlayer by URL. Otherwise the player is
        // switched off and a jpg, then a png, is loaded as a texture.
        if (File.Exists(path + "/back.mp4"))
        {
            // Errors while finding or starting the player are only logged, and Bottom's texture is
            // left as it was.
            try
            {
                var bottom = GameObject.Find("Bottom").GetComponent<VideoPlayer>();
                bottom.enabled = true;
                bottom.url = path + "/back.mp4";
                bottom.Play();
            }
            catch
            {
                Debug.Log("Local Video Isnot Playing");
            }
        }

        else if (File.Exists(path + "/back.jpg"))
        {
            GameObject.Find("Bottom").GetComponent<VideoPlayer>().enabled = false;
            StartCoroutine(LoadBack(path + "/back.jpg"));
        }
        else
        {
            GameObject.Find("Bottom").GetComponent<VideoPlayer>().enabled = false;
            StartCoroutine(LoadBack(path + "/back.png"));
        }

        // The four side pieces are shown only when all four jpg files exist. If any one is
        // missing, all four renderers are hidden.
        if (File.Exists(path + "/on.jpg") &&
            File.Exists(path + "/down.jpg") &&
            File.Exists(path + "/left.jpg") &&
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
    }

    /// <summary>
    /// Applies values saved by setGyroRate and setRotateRange. gyroRate is stored as updates per
    /// second and becomes an interval: a stored 50 gives an updateInterval of 0.02 seconds, and a
    /// stored 0 gives float infinity.
    /// </summary>
    void Init()
    {
        
        if (PlayerPrefs.HasKey("gyroRate"))
        {
            Debug.Log("GyroRate==========="+PlayerPrefs.GetFloat("gyroRate"));
            
            Input.gyro.updateInterval = 1f / PlayerPrefs.GetFloat("gyroRate");
        }

        if (PlayerPrefs.HasKey("rotateRange"))

        {
            Debug.Log("RotateRange==========="+PlayerPrefs.GetFloat("rotateRange"));
            // Passes the range to the gyroscope component on Setting, the same object whose
            // rotation MoveSpeed follows.
            GameObject.Find("Setting").GetComponent<gyroscope>().rotateRange=PlayerPrefs.GetFloat("rotateRange");
        }




    }


    IEnumerator LoadTOP(string name)
    {
        WWW _www = new WWW("file:///" + name);
        yield return _www;

        if (_www.error == null)
        {
            // material, unlike sharedMaterial, gives this renderer its own copy, so other objects
            // sharing the material are unaffected.
            GameObject.Find("Top").GetComponent<Renderer>().material.mainTexture = _www.texture;
            _www.Dispose();
            // Unloads assets that nothing references anymore, which can include the texture
            // replaced just above.
            Resources.UnloadUnusedAssets();
        }
        else
        {
            Debug.LogWarning("TopPicture cant be found");
            GameObject.Find("Top").GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("ZHENGZE/top");
        }


    }

    /// <summary>
    /// Same flow as LoadTOP for the Middle layer, with the middle texture from Resources as the
    /// fallback.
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
            Debug.LogWarning("MiddlePicture cant be found");
            GameObject.Find("Middle").GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("ZHENGZE/middle");
        }


    }

    /// <summary>
    /// Same flow for Bottom's texture, with the back image from Resources as the fallback; it runs
    /// only when no mp4 was found.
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
        }
        else
        {
            Debug.LogWarning("BackPicture cant be found");
            
            GameObject.Find("Bottom").GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("ZHENGZE/back");
        }
    }

    /// <summary>
    /// Loads one side piece into the object at the given hierarchy path, such as Bottom/on. On
    /// error it falls back to the top texture from Resources.
    /// </summary>
    IEnumerator LoadSide(string name,string obj)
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
            Debug.LogWarning("SidePicture cant be found");

            GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("ZHENGZE/top");
        }
    }

    /// <summary>
    /// Each setter finds its layer by name on every call and parses the text with float.Parse. That
    /// parse follows the current culture and throws FormatException on text that is not a number.
    /// The new value takes effect at the component's next FixedUpdate.
    /// </summary>
    void SetBackGain(string value)
    {
        GameObject.Find("Bottom").GetComponent<NewBehaviourScript>().gain = float.Parse(value);
    }

    void SetBackWeak(string value)
    {
        GameObject.Find("Bottom").GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(value);
    }

    void SetBackSpeed(string value)
    {
        GameObject.Find("Bottom").GetComponent<MoveSpeed>().speed = float.Parse(value);
    }

    void SetBackRotate(string value)
    {
        GameObject.Find("Bottom").GetComponent<MoveSpeed>().rotationSpeed = float.Parse(value);
    }
    /// <summary>
    /// screenPos is a Vector2 field of the component, so one coordinate can be assigned in place.
    /// </summary>
    void SetBackPosx(string value)
    {
        GameObject.Find("Bottom").GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(value);
    }

    void SetBackPosy(string value)
    {
        GameObject.Find("Bottom").GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(value);
    }

    /// <summary>
    /// The name gets a ScreenEffect/ prefix, so passing NormalMod selects ScreenEffect/NormalMod.
    /// Shader.Find returns null for an unknown name.
    /// </summary>
    void SetBackShader(string shaderName)
    {


            GameObject.Find("Bottom").GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/"+shaderName);

    }

    /// <summary>
    /// Middle-layer setters follow the same pattern as the Bottom ones above.
    /// </summary>
    void SetMiddleGain(string value)
    {
        GameObject.Find("Middle").GetComponent<NewBehaviourScript>().gain = float.Parse(value);
    }

    void SetMiddleWeak(string value)
    {
        GameObject.Find("Middle").GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(value);
    }

    void SetMiddleSpeed(string value)
    {
        GameObject.Find("Middle").GetComponent<MoveSpeed>().speed = float.Parse(value);
    }

    void SetMiddleRotate(string value)
    {
        GameObject.Find("Middle").GetComponent<MoveSpeed>().rotationSpeed = float.Parse(value);
    }
    void SetMiddlePosx(string value)
    {
        GameObject.Find("Middle").GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(value);
    }

    void SetMiddlePosy(string value)
    {
        GameObject.Find("Middle").GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(value);
    }

    void SetMiddleShader(string shaderName)
    {

            GameObject.Find("Middle").GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/" + shaderName);
    }

    /// <summary>
    /// Top-layer setters, same pattern again.
    /// </summary>
    void SetTopGain(string value)
    {
        GameObject.Find("Top").GetComponent<NewBehaviourScript>().gain = float.Parse(value);
    }

    void SetTopWeak(string value)
    {
        GameObject.Find("Top").GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(value);
    }

    void SetTopSpeed(string value)
    {
        GameObject.Find("Top").GetComponent<MoveSpeed>().speed = float.Parse(value);
    }

    void SetTopRotate(string value)
    {
        GameObject.Find("Top").GetComponent<MoveSpeed>().rotationSpeed = float.Parse(value);
    }
    void SetTopPosx(string value)
    {
        GameObject.Find("Top").GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(value);
    }

    void SetTopPosy(string value)
    {
        GameObject.Find("Top").GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(value);
    }

    void SetTopShader(string shaderName)
    {

            GameObject.Find("Top").GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/" + shaderName);

    }

    /// <summary>
    /// Reloads the active scene by build index, which rebuilds the layers with their scene values.
    /// PlayerPrefs entries survive and are applied by Init when LoadLocalResource next runs.
    /// </summary>
    void ReLoadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Sets the physics step in seconds. MoveSpeed and NewBehaviourScript work in FixedUpdate, so
    /// 0.02 means 50 updates per second of scaled time.
    /// </summary>
    void SetFixedTime(string fixtimestr)
    {
        Time.fixedDeltaTime =float.Parse(fixtimestr);
    }

    /// <summary>
    /// Scales game time. At 0, FixedUpdate stops being called and the layers freeze; at 2, they
    /// move twice as fast.
    /// </summary>
    void SetScaleTime(string scaleTimestr)
    {
         Time.timeScale=float.Parse(scaleTimestr);
    }



    /// <summary>
    /// Returns the folder last passed to SaveAllToJson, or PlayerPrefs' default when the key was
    /// never set.
    /// </summary>
    string GetWallpaperName()
    {
        return PlayerPrefs.GetString("wallpaperName");
    }

    /// <summary>
    /// 读取json文件
    /// </summary>
    JsonData ReadJsonData(string filepath)    
    {
        // A missing file returns null. ReadJsonSetting then throws on its first index, and
        // SetJsonToPaper catches that and applies defaults.
        if (!File.Exists(filepath))    
        {
            return null;
        }
        // The whole file is read as text, and JsonMapper.ToObject turns it into a tree that is
        // indexed by key.
        FileStream fs = new FileStream(filepath, FileMode.Open);    
        StreamReader sr = new StreamReader(fs);   
        string content = sr.ReadToEnd();    
        JsonData data = JsonMapper.ToObject(content);    
        if (fs != null)   
        {
            fs.Close();    
        }
        if (sr != null)    
        {
            sr.Close();
        }
        return data;  
    }


    /// <summary>
    /// Applies a settings file to all three layers. Any failure, whether a missing file, a missing
    /// key or an unparseable number, resets every layer to zero values and the
    /// ScreenEffect/NormalMod shader. Layers already set before the failure are overwritten by
    /// these defaults as well.
    /// </summary>
    void SetJsonToPaper(string filepath)
    {
        try
        {
            ReadJsonSetting(filepath);
        }
        catch (Exception)
        {
            //top default
            var Top = GameObject.Find("Top");

            Top.GetComponent<NewBehaviourScript>().gain = 0;
            Top.GetComponent<NewBehaviourScript>().WeakFactor = 0;

            Top.GetComponent<NewBehaviourScript>().screenPos.x = 0;
            Top.GetComponent<NewBehaviourScript>().screenPos.y = 0;

            Top.GetComponent<MoveSpeed>().speed = 0;
            Top.GetComponent<MoveSpeed>().rotationSpeed = 0;

            Top.GetComponent<Renderer>().material.shader =Shader.Find("ScreenEffect/NormalMod");

            //middle default
            var Middle = GameObject.Find("Middle");

            Middle.GetComponent<NewBehaviourScript>().gain = 0;
            Middle.GetComponent<NewBehaviourScript>().WeakFactor =0;

            Middle.GetComponent<NewBehaviourScript>().screenPos.x = 0;
            Middle.GetComponent<NewBehaviourScript>().screenPos.y = 0;

            Middle.GetComponent<MoveSpeed>().speed = 0;
            Middle.GetComponent<MoveSpeed>().rotationSpeed = 0;

            Middle.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/NormalMod");

            //bottom default
            var Bottom = GameObject.Find("Bottom");

            Bottom.GetComponent<NewBehaviourScript>().gain = 0;
            Bottom.GetComponent<NewBehaviourScript>().WeakFactor =0;

            Bottom.GetComponent<NewBehaviourScript>().screenPos.x = 0;
            Bottom.GetComponent<NewBehaviourScript>().screenPos.y = 0;

            Bottom.GetComponent<MoveSpeed>().speed = 0;
            Bottom.GetComponent<MoveSpeed>().rotationSpeed = 0;

            Bottom.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/NormalMod");
        }
    }
    
    /// <summary>
    /// Reads the keys top, middle and back, each holding gain, weak, posx, posy, speed, rotate and
    /// script. Each value goes through ToString and then float.Parse, so a stored "1.500" becomes
    /// 1.5.
    /// </summary>
    void ReadJsonSetting(string filepath)
    {
        JsonData data = ReadJsonData(filepath);


        var Top = GameObject.Find("Top");

        Top.GetComponent<NewBehaviourScript>().gain = float.Parse(data["top"]["gain"].ToString());
        Top.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(data["top"]["weak"].ToString());

        Top.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(data["top"]["posx"].ToString());
        Top.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(data["top"]["posy"].ToString());

        Top.GetComponent<MoveSpeed>().speed = float.Parse(data["top"]["speed"].ToString());
        Top.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(data["top"]["rotate"].ToString());

        // No ScreenEffect/ prefix is added here; script holds the full shader name written by
        // SaveAllToJson.
        Top.GetComponent<Renderer>().material.shader = Shader.Find(data["top"]["script"].ToString());


        var Middle = GameObject.Find("Middle");

        Middle.GetComponent<NewBehaviourScript>().gain = float.Parse(data["middle"]["gain"].ToString());
        Middle.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(data["middle"]["weak"].ToString());

        Middle.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(data["middle"]["posx"].ToString());
        Middle.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(data["middle"]["posy"].ToString());

        Middle.GetComponent<MoveSpeed>().speed = float.Parse(data["middle"]["speed"].ToString());
        Middle.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(data["middle"]["rotate"].ToString());

        Middle.GetComponent<Renderer>().material.shader = Shader.Find(data["middle"]["script"].ToString());



        var Bottom = GameObject.Find("Bottom");

        // Bottom's settings are stored under the key back.
        Bottom.GetComponent<NewBehaviourScript>().gain = float.Parse(data["back"]["gain"].ToString());
        Bottom.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(data["back"]["weak"].ToString());

        Bottom.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(data["back"]["posx"].ToString());
        Bottom.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(data["back"]["posy"].ToString());

        Bottom.GetComponent<MoveSpeed>().speed = float.Parse(data["back"]["speed"].ToString());
        Bottom.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(data["back"]["rotate"].ToString());

        Bottom.GetComponent<Renderer>().material.shader = Shader.Find(data["back"]["script"].ToString());


    }
   /// <summary>
   /// 保存数据到本地
   /// 对Shader数据存储并写入Json文件
   /// </summary>

    void SaveAllToJson(string filepath)
    {
        // Values are written as strings with three decimals, so a gain of 1.23456 is stored as
        // "1.235". The shader's full name is kept so that Shader.Find can locate it again on load.
        GameObject middle = GameObject.Find("Middle");

        JsonData json = new JsonData();//这是个对象

        //gain weak posx posy speed rotate

        json["gain"] = middle.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        json["weak"] = middle.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");

        json["posx"] = middle.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        json["posy"] = middle.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");

        json["speed"] = middle.GetComponent<MoveSpeed>().speed.ToString("f3");
        json["rotate"] = middle.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");

        json["script"] = middle.GetComponent<Renderer>().material.shader.name;


        GameObject Bottom = GameObject.Find("Bottom");
        JsonData json2 = new JsonData();
        json2["gain"] = Bottom.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        json2["weak"] = Bottom.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");
        
        json2["posx"] = Bottom.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        json2["posy"] = Bottom.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");
        
        json2["speed"] = Bottom.GetComponent<MoveSpeed>().speed.ToString("f3");
        json2["rotate"] = Bottom.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");
        
        json2["script"] = Bottom.GetComponent<Renderer>().material.shader.name;

        GameObject Top = GameObject.Find("Top");

        JsonData json3 = new JsonData();
        json3["gain"] = Top.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        json3["weak"] = Top.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");
        
        json3["posx"] = Top.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        json3["posy"] = Top.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");
        
        json3["speed"] = Top.GetComponent<MoveSpeed>().speed.ToString("f3");
        json3["rotate"] = Top.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");
        
        json3["script"] = Top.GetComponent<Renderer>().material.shader.name;


        // Groups the three layers under top, middle and back, the keys that ReadJsonSetting reads.
        JsonData data = new JsonData()
        {
            
            ["top"] = json3,
            ["middle"] = json,
            ["back"] = json2
        };

        //转化Json
        string jsonStr = data.ToJson(); 
        
        //写入Json
        string result = ParseJsonData(jsonStr);
        // filepath is a folder here, and the settings always go into a file named data.json inside
        // it.
        CreateJsonFile(result, filepath + "/data.json");

        
        // Remembers the folder so that GetWallpaperName can return it.
        PlayerPrefs.SetString("wallpaperName", filepath);
    }

    /// <summary>
    /// Deletes any existing file and creates a new one, then writes the text in a single call.
    /// FileInfo.CreateText writes UTF-8, which can hold the characters that ParseJsonData
    /// unescapes.
    /// </summary>
    void CreateJsonFile(string jsonStr, string filepath)
    {
        StreamWriter sw;
        FileInfo fi = new FileInfo(filepath);
        if (!fi.Exists)
        {
            sw = fi.CreateText();
            print("文件不存在，创建数据");
        }
        else
        {
            fi.Delete();
            print("文件已经存在，删除数据");
            sw = fi.CreateText();
        }
        //开始写入
        sw.Write(jsonStr);
        sw.Close();
    }

    //将unicode转为中文
    string ParseJsonData(string json)
    {
        return Regex.Replace(
            json,
            @"(?i)\\[uU]([0-9a-f]{4})",
            m => ((char)System.Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }

    string[] GetPathMenu(string MenuPath)

    {

        // Returns the full paths of MenuPath's direct subfolders. The "*" pattern matches any
        // name, subfolders are not searched, and a missing MenuPath throws
        // DirectoryNotFoundException.
        string[] menu = Directory.GetDirectories(MenuPath, "*");

        return menu;


    }

    /// <summary>
    /// Stored as updates per second; it takes effect only when Init runs during the next
    /// LoadLocalResource.
    /// </summary>
    void setGyroRate(string gyro)
    {
        PlayerPrefs.SetFloat("gyroRate",float.Parse(gyro));

    }

    /// <summary>
    /// Stored so that Init can pass it to the gyroscope component on the next load.
    /// </summary>
    void setRotateRange(string range)
    {
        PlayerPrefs.SetFloat("rotateRange",float.Parse(range));
    }
}
