using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The projects folder and the open project: its folder (btn_path) and XML file (btn_pathorname).
/// </summary>
public class all_project : MonoBehaviour
{
    public static all_project Instance;
    //工程文件夹
    public static string filePath = string.Empty;
    //打开的工程文件夹,以'/'结尾
    public static string btn_path = string.Empty;
    //打开的工程xml
    public static string btn_pathorname = string.Empty;
    public XmlDocument xml;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// GameTable's ProjectPath row is relative to Application.dataPath.
    /// </summary>
    public void SetUrl()
    {
        filePath = Application.dataPath + "/" + GetExml.GetGame("ProjectPath").Trim();
    }

    /// <summary>
    /// Opens the project at btn_pathorname (Jieya opens an existing one: isNew false).
    /// </summary>
    public void OpenXml(bool isNew)
    {
        xml = new XmlDocument();
        xml.Load(btn_pathorname);

        NeedJson.pathDic.Clear();
        NeedJson.noisyPathDic.Clear();
        NeedJson.Instance.GetJson();
        NeedJson.Instance.NameDataInit();
        NeedJson.Instance.GetNoisyJson();

        xml_to_scene.dirss.Clear();
        if (Directory.Exists(btn_path + "Texture"))
        {
            foreach (string f in Directory.GetFiles(btn_path + "Texture"))
            {
                if (!f.EndsWith(".meta"))
                    xml_to_scene.dirss.Add(f.Replace("\\", "/"));
            }
        }
        // 删除上次标记的多余文件
        NeedJson.Instance.GetDestroyData();
    }
}
