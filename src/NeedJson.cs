/*
 * Keeps string maps in memory and mirrors them to JSON text files under all_project.btn_path +
 * "Data/". Awake sets the shared Instance, recreates the static maps and loads the name list. The
 * path map and the noisy map are filled through their setters and saved or reloaded with
 * SetJson/GetJson and SetNoisyJson/GetNoisyJson. A queue of texture and zip paths is saved by
 * AddDestroy and processed by GetDestroyData, which deletes those files. Each save rewrites the
 * whole file from the current list.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using LitJson;
using System.Text;

public class NeedJson : MonoBehaviour {
    public  static NeedJson Instance;
    /// <summary>
    /// Static, so it is replaced with an empty map whenever an instance runs Awake.
    /// </summary>
    public static Dictionary<string, string> pathDic;
    public static Dictionary<string,string> noisyPathDic;
    List<NameData> nameDataList;
    List<Data> dataList;
    List<Data> noisyDataList;
    List<DestroyData> destroyDataList;
	void Awake () {
        Instance = this;
        pathDic = new Dictionary<string,string>();
        noisyPathDic = new Dictionary<string, string>();

        dataList = new List<Data>();
        noisyDataList = new List<Data>();
        destroyDataList = new List<DestroyData>();
        nameDataList = new List<NameData>();
        NameDataInit();
	}
	void Start () {
      
	}
    void UpData()
    {
       
    }
    public  void SetPathList(string _type, string _path)
    {
        if(!_type.Contains("file://"))
        {
            _type = _type.Replace("\\", "/").Replace(all_project.btn_path.Replace("\\", "/"), string.Empty);
        }
        if(!_path.Contains("file://"))
        {
            _path = _path.Replace("\\", "/").Replace(all_project.btn_path.Replace("\\", "/"), string.Empty);
        }
        if (_path.Length>1&&_path.Substring(0, 1) == "/")
        {
            _path = _path.Substring(1, _path.Length - 1);
        }
        if (!_path.Contains("_prefab.unity3d"))
        {
            if (pathDic.ContainsKey(_type))
            {
                pathDic[_type] = _path;
            }
            else
            {
                pathDic.Add(_type, _path);
            }
        }

    }
    /// <summary>
    /// Normalizes the key the same way SetPathList does so lookups match stored keys; returns an
    /// empty string when the key is absent.
    /// </summary>
    public string GetPathList(string _type)
    {
        if (!_type.Contains("file://"))
        {
            _type = _type.Replace("\\", "/").Replace(all_project.btn_path.Replace("\\", "/"), string.Empty);
        }
        if (pathDic.ContainsKey(_type))
        {
            return pathDic[_type];
        }
        return string.Empty;
    }
    public void SetJson()
    {
        dataList.Clear();
        foreach (KeyValuePair<string, string> kvp in pathDic)
        {
            Data data = new Data();
            data.type = kvp.Key;
            data.path = kvp.Value;
            dataList.Add(data);
        }
       
        if(!Directory.Exists(all_project.btn_path + "Data"))
        {
            Directory.CreateDirectory(all_project.btn_path +"Data");
        }
        // Overwrites arData.txt with one {type, path} object per map entry.
        File.WriteAllText(all_project.btn_path+"Data/arData.txt", JsonMapper.ToJson(dataList));
    }
    public void GetJson()
    {
        dataList.Clear();
        if (File.Exists(all_project.btn_path + "Data/arData.txt"))
        {
            string s = File.ReadAllText(all_project.btn_path + "Data/arData.txt", Encoding.UTF8);
            // Loaded entries go back through SetPathList, so they are normalized and filtered
            // again, overwriting same-key entries while other entries stay.
            dataList = JsonMapper.ToObject<List<Data>>(s);
            for (int i = 0; i < dataList.Count; i++)
            {
                SetPathList(dataList[i].type, dataList[i].path);
            }
        }
     
    }
    /// <summary>
    /// Appends and rewrites the whole queue file on each call, so earlier entries persist until
    /// GetDestroyData runs.
    /// </summary>
    public void AddDestroy( string _texturepath, string _zippath)
    {
        if (!Directory.Exists(all_project.btn_path + "Data"))
        {
            Directory.CreateDirectory(all_project.btn_path + "Data");
        }
            destroyDataList.Add(new DestroyData(_texturepath, _zippath));
            File.WriteAllText(all_project.btn_path + "Data/DestroyData.txt", JsonMapper.ToJson(destroyDataList));
    }
    public void GetDestroyData()
    {
        if (destroyDataList != null)
        {
            destroyDataList.Clear();
        }
        else
        {
            destroyDataList = new List<DestroyData>();
        }
        if (File.Exists(all_project.btn_path + "Data/DestroyData.txt"))
        {
            string s = File.ReadAllText(all_project.btn_path + "Data/DestroyData.txt", Encoding.UTF8);
            // The in-memory queue is replaced by the file contents before any deletion happens.
            destroyDataList = JsonMapper.ToObject<List<DestroyData>>(s);
            // Each entry is removed after its files are tried, so the list is empty once the loop
            // ends, and the file is rewritten with what is left.
            for (int i = 0; i < destroyDataList.Count; i++)
            {
                if (File.Exists(destroyDataList[i].texturepath))
                {
                    File.Delete(destroyDataList[i].texturepath);
                    xml_to_scene.dirss.Remove(destroyDataList[i].texturepath);

                }
                if (File.Exists(destroyDataList[i].zippath))
                {
                    File.Delete(destroyDataList[i].zippath);
                }
                    destroyDataList.RemoveAt(i);
                    i--;
            }
            File.WriteAllText(all_project.btn_path + "Data/DestroyData.txt", JsonMapper.ToJson(destroyDataList));
        }
    }
    public void SetName(string name,string objName)
    {

        int i = 0;
        // Only the part before the first dot is kept as the key, e.g. chair.fbx and chair.obj both
        // map to chair.
        string _objName = objName.Split(new char[] { '.' })[0];
        for (; i < nameDataList.Count; i++)
        {
        
            if(nameDataList[i].objName==_objName)
            {
               
                nameDataList[i].cnName = name;
                nameDataList[i].objName = _objName;
                // An existing entry is updated in place, then the file is written below.
                break;
            }
          
        }
        // i equals Count only when the loop found no match, so a new entry is appended.
        if(i==nameDataList.Count)
        {
            NameData nd = new NameData();
            nd.cnName = name;
            nd.objName = _objName;
            nameDataList.Add(nd);
        }
        if (!Directory.Exists(all_project.btn_path + "Data"))
        {
            Directory.CreateDirectory(all_project.btn_path + "Data");
        }
        File.WriteAllText(all_project.btn_path + "Data/nameData.txt", JsonMapper.ToJson(nameDataList));
    }
    /// <summary>
    /// Compares the name exactly as given; keys stored by SetName contain no dot, so callers must
    /// pass the stripped name. Returns an empty string on a miss.
    /// </summary>
    public string GetName(string name)
    {
        foreach(NameData nd in nameDataList)
        {
          if(  nd.objName==name)
          {
              return nd.cnName;
          }
        }
        return string.Empty;
    }
    public void NameDataInit()
    {
        nameDataList.Clear();
        if (File.Exists(all_project.btn_path + "Data/nameData.txt"))
        {
            string s = File.ReadAllText(all_project.btn_path + "Data/nameData.txt", Encoding.UTF8);
            nameDataList = JsonMapper.ToObject<List<NameData>>(s);
        }
    }

    private class Data
    {
        public string type;
        public string path;

    }

    private class DestroyData
    {
        public string texturepath;
        public string zippath;

        public DestroyData(string _texturepath, string _zippath)
        {
            texturepath = _texturepath;
            zippath = _zippath;
        }
        /// <summary>
        /// LitJson needs a parameterless constructor to build these objects when reading the file.
        /// </summary>
        public DestroyData() { }
    }
    public  class NameData
    {
        public string cnName;
        public string objName;

    }
    public void SetNoisyJson()
    {
        noisyDataList.Clear();
        foreach (KeyValuePair<string, string> kvp in noisyPathDic)
        {
            Data data = new Data();
            data.type = kvp.Key;
            data.path = kvp.Value;
            noisyDataList.Add(data);
        }

        if (!Directory.Exists(all_project.btn_path + "Data"))
        {
            Directory.CreateDirectory(all_project.btn_path + "Data");
        }
        File.WriteAllText(all_project.btn_path + "Data/NoisyData.txt", JsonMapper.ToJson(noisyDataList));
    }
    public void GetNoisyJson()
    {
        List<Data> noisyList = new List<Data>();
        if (File.Exists(all_project.btn_path + "Data/NoisyData.txt"))
        {
            string s = File.ReadAllText(all_project.btn_path + "Data/NoisyData.txt", Encoding.UTF8);
            noisyList = JsonMapper.ToObject<List<Data>>(s);
            for (int i = 0; i < noisyList.Count; i++)
            {
                // Passing false keeps loading from writing NoisyData.txt back out.
                SetNoisyPathList(noisyList[i].type, noisyList[i].path, false);
            }
        }
    }
    /// <summary>
    /// Inserts or replaces the value for the key; by default the whole noisy map is then saved.
    /// </summary>
    public void SetNoisyPathList(string _type,string _value,bool is_save=true)
    {
        if (noisyPathDic.ContainsKey(_type))
        {
            noisyPathDic[_type] = _value;
        }
        else
        {
            noisyPathDic.Add(_type, _value);
        }
        if(is_save)
        {
            SetNoisyJson();
        }
        
    }
    public string[] GetNoisyPathList(string _type)
    {
        if (noisyPathDic.ContainsKey(_type))
         {
            // The value holds several entries joined by "&|n"; empty pieces are dropped, e.g.
            // a.wav&|nb.wav&|n gives two items.
            return noisyPathDic[_type].Split(new string[] { "&|n" }, System.StringSplitOptions.RemoveEmptyEntries);
         }
         return new string[0];
    }
    /// <summary>
    /// Reports only whether the key exists.
    /// </summary>
    public bool GetNoisyPathList(string _type, bool _isbo)
    {

        if (noisyPathDic.ContainsKey(_type))
        {

            return true;
        }
        return false;
    }
   
}
