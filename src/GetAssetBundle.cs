/*
 * Loads the login texture bundle and the LoginUI prefab at startup, then reads PrefabsTable.txt
 * and TextureTable.txt from StreamingAssets. For each entry it starts a coroutine that loads an
 * asset bundle and caches the prefab or texture by name, with load progress passed to LoginUI.
 * Loaded bundles are kept in static dictionaries keyed by lowercase bundle name. GetName and
 * GetObjName then instantiate cached prefabs, and GetTexture returns cached textures. isBo becomes
 * true after both table loops and their fixed waits end; it does not track when each started load
 * finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetAssetBundle : MonoBehaviour
{
    private GameObject uiObj;
    public bool isBo = false;
    public static AssetBundle assetObj;
    public static Dictionary<string, AssetBundle> assetBundleDic = new Dictionary<string, AssetBundle>();
    public static Dictionary<string, Texture2D> assetBundleTextureDic = new Dictionary<string, Texture2D>();
    public static Dictionary<string,GameObject> objDic = new Dictionary<string, GameObject>(); 
    //存储AssetBundle对象
    public Dictionary<string, UnityEngine.Object> assetBundleObjDic = new Dictionary<string, UnityEngine.Object>();

    //all object
    string[] assetBundleStr = new string[0];
    /// <summary>
    /// Set in Awake from this object's own component.
    /// </summary>
    public static GetAssetBundle Instance;

    void Awake()
    {
        StartCoroutine(GetTable());
        Instance = GetComponent<GetAssetBundle>();
    }

    /// <summary>
    /// Instantiates a cached prefab under the object named "Canvas" and also stores it in uiObj.
    /// </summary>
    public GameObject GetName(string name)
    {
        uiObj = GameObj(name, true);
        return uiObj;
    }
    GameObject GameObj(string name, bool toCanvas)
    {
        // The dictionary indexer throws KeyNotFoundException when name has not been loaded yet.
        GameObject obj = Instantiate(assetBundleObjDic[name]) as GameObject;
        obj.name = name;
        if (toCanvas)
            obj.transform.parent = GameObject.Find("Canvas").transform;
        return obj;
    }
    public GameObject GetObjName(string name)
    {
        uiObj = GameObj(name, false);
        // For these three names the bundle under the lowercased name (for example "Camera" becomes
        // "camera") is unloaded with false. This frees the bundle but leaves already loaded assets
        // and the new instance intact.
        if (name == "ParentObjcopy" || name == "Transform" || name == "Camera")
        {
            var str = name.ToLower();
            if (assetBundleDic.ContainsKey(str))
                assetBundleDic[str].Unload(false);
        }
            
        return uiObj;
    }

    /// <summary>
    /// A missing name yields a new blank 10 by 10 texture instead of null.
    /// </summary>
    public Texture2D GetTexture(string name)
    {
        if (assetBundleTextureDic.ContainsKey(name))
        {
            return assetBundleTextureDic[name];
        }
        else
        {
            return new Texture2D(10, 10);
        }
    }

    /// <summary>
    /// Maps a prefab name to the bundle that contains it, so several prefabs share one bundle. For
    /// example "Move" maps to "Attribute", and unlisted names use themselves.
    /// </summary>
    IEnumerator GetABIE(string name)
    {
        string _name;
        switch(name)
        {
            case "ARHelpUI":
            case "HelpUI":
                _name = "HelpPrefabs";
                break;
            case "ar_publish":
            case "EditObj_Image":
            case "EditObj_Text":
                _name = "VRPrefabs";
                break;

            case "AnimatorObj":
            case "ForwardCamera":
            case "Terrain":
            case "transform":
            case "weather":
            case "xyplan":
            case "xzplan":
            case "yzplan":
                _name = "UIPrefabs";
                break;

            case "VideoManager":
                _name = "PublicAttribute";
                break;

            case "ProgressBarUI":
            case "ProgressBarUI_ar":
            case "ProgressBarUI_file":
            case "ProgressBarUI_obj":
            case "ProgressBarUI_xml_loader":
                _name = "ProgressBar";
                break;

            case "ColorUI":
            case "ColorWindow":
                _name = "Color";
                break;

            case "AttributeUI":
            case "Move":
            case "Rotate":
            case "Zoom":
                _name = "Attribute";
                break;

            case "Galaxy_star":
                _name = "Particles";
                break;

            case "NodesComponent":
                _name = "Prefabs";
                break;

            default:
                _name = name;
                break;
        }
        WWW www;
        // Bundle names containing "_asset" load name.unity3d; all others load name_prefab.unity3d.
        // For example "Attribute" loads attribute_prefab.unity3d from StreamingAssets.
        if (_name.Contains("_asset"))
        {
            yield return null;
            string path = Application.streamingAssetsPath + "/" + _name.ToLower() + ".unity3d";
            www = new WWW("file://" + path);
        }
        else
        {
            string path = Application.streamingAssetsPath + "/" + _name.ToLower() + "_prefab.unity3d";
            www = new WWW("file://" + path);

        }
        // Only the first bundle stored for a lowercase name is kept; later requests for the same
        // bundle reuse that entry.
        if (!assetBundleDic.ContainsKey(_name.ToLower()))
            assetBundleDic.Add(_name.ToLower(), www.assetBundle);

        // Reports progress from 0 to 1 to the LoginUI on uiObj every frame until the download
        // finishes.
        while (!www.isDone)
        {
            uiObj.GetComponent<LoginUI>().SetData(www.progress);
            yield return 1;
        }
        // The asset is cached under the requested prefab name rather than the bundle name, and a
        // repeat request replaces the entry.
        if (assetBundleObjDic.ContainsKey(name))
        {
            assetBundleObjDic[name] = assetBundleDic[_name.ToLower()].LoadAsset(name);
        }
        else
        {
            assetBundleObjDic.Add(name, assetBundleDic[_name.ToLower()].LoadAsset(name));
        }
        www.Dispose();
        yield return null;
    }

    /// <summary>
    /// Texture bundles are loaded from fileName.unity3d with no "_prefab" suffix, and the asset is
    /// cast to Texture2D.
    /// </summary>
    IEnumerator GetTexture(string fileName,string textureName)
    {
      
        string path = Application.streamingAssetsPath + "/" + fileName.ToLower()+".unity3d";
        WWW www = new WWW("file://" + path);
        while (!www.isDone)
        {
            uiObj.GetComponent<LoginUI>().SetData(www.progress);
            yield return 1;
        }
        if (!assetBundleDic.ContainsKey(fileName.ToLower()))
            assetBundleDic.Add(fileName.ToLower(), www.assetBundle);
        if (assetBundleTextureDic.ContainsKey(textureName))
        {
            assetBundleTextureDic[textureName] = (Texture2D)assetBundleDic[fileName.ToLower()].LoadAsset(textureName);
        }
        else
        {
            assetBundleTextureDic.Add(textureName, (Texture2D)assetBundleDic[fileName.ToLower()].LoadAsset(textureName));
        }
        www.Dispose();
        yield return null;
    }

    void Update()
    {
        
    }
    IEnumerator GetTable()
    {
        string splash_path2 = Application.streamingAssetsPath + "/logintexture_asset.unity3d";
        WWW www4 = new WWW("file://" + splash_path2);
        yield return www4;
        assetObj = www4.assetBundle;

        string splash_path = Application.streamingAssetsPath + "/loginui_prefab.unity3d";
        WWW www3 = new WWW("file://" + splash_path);
        yield return www3;
        uiObj = Instantiate(www3.assetBundle.LoadAsset("LoginUI")) as GameObject;
        uiObj.name = "LoginUI";
        // Parents LoginUI to Canvas, then zeroes its anchored position and resets its scale.
        uiObj.transform.parent = GameObject.Find("Canvas").transform;
        var rt = uiObj.GetComponent<RectTransform>();
        rt.anchoredPosition = Vector3.zero;
        uiObj.transform.localScale = Vector3.one;
        yield return uiObj;
        // Waits until LoginUI is present, because every later step sends progress to it.
        while (null==uiObj.GetComponent<LoginUI>())
        {
            yield return 1;
        }

        uiObj.transform.localPosition = Vector3.zero;

        www4.Dispose();
        www3.Dispose();

        //批量加载
        string text = Application.streamingAssetsPath + "/TableText/PrefabsTable.txt";
        WWW www = new WWW("file://" + text);
        while (!www.isDone)
        {
            uiObj.GetComponent<LoginUI>().SetProgress(www.progress);
            yield return 1;
        }
        // Line breaks become spaces, so each space-separated token is one prefab name. The loop
        // skips the first and last token: "x\r\nA\r\nB\r\n" becomes ["x","A","B",""], so only A
        // and B are loaded.
        string strtext = www.text.Replace("\r\n", " ");
        assetBundleStr = strtext.Split(' ');
        yield return assetBundleStr;
        for (int i = 1; i < assetBundleStr.Length - 1; i++)
        {
            StartCoroutine(GetABIE(assetBundleStr[i]));
            // Each load runs as its own coroutine, and starts are spaced one frame apart.
            yield return 1;
        }
        yield return new WaitForSeconds(0.2f);
        www.Dispose();

        //纹理加载
        string text2 = Application.streamingAssetsPath + "/TableText/TextureTable.txt";
        WWW www2 = new WWW("file://" + text2);
        while (!www2.isDone)
        {
            uiObj.GetComponent<LoginUI>().SetData(www2.progress);
            yield return 1;
        }
        // Each middle row is split on three spaces into a bundle file name and a texture name;
        // "icons   star" calls GetTexture("icons","star"). A row without that separator makes
        // str[1] throw.
        strtext = www2.text.Replace("\r\n", ";");
        assetBundleStr = strtext.Split(';');
        yield return assetBundleStr;
        string[] str = new string[] { };
        for (int i = 1; i < assetBundleStr.Length - 1; i++)
        {
            str = assetBundleStr[i].Split(new string[] { "   " }, StringSplitOptions.None);
            StartCoroutine(GetTexture(str[0], str[1]));
            yield return 1;
        }
        yield return new WaitForSeconds(0.5f);
        yield return 1;
        // Hides LoginUI and raises isBo once both tables have been walked.
        uiObj.SetActive(false);
        isBo = true;
        www2.Dispose();
    }
}
