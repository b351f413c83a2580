/*
 * Two buttons pack and restore the AR名片模板 template folder. but1 zips that folder under
 * all_project.filePath into a zip in Application.dataPath. but2 runs GetTemplate, which unzips the
 * archive back into all_project.filePath and makes sure the asset subfolders exist. It then copies
 * the LightPrefabs folders into them, points all_project's static paths at the template's XML and
 * folder, and calls OpenXml(false).
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class Jieya : MonoBehaviour
{
    public Button but1;
    public Button but2;

    string btn_path;

    UnZipClass unzip;

    zipclass zipClass;

    void Start()
    {
        unzip = new UnZipClass();

        zipClass = new zipclass();

        but1.onClick.AddListener(() =>
        {
            zipClass.ZipDerctory(all_project.filePath + "AR名片模板", Application.dataPath + "/AR名片模板.zip");

        });

        but2.onClick.AddListener(() =>
        {
            GetTemplate();
        });      
    }

    void Update()
    {

    }

    public void GetTemplate() {

        unzip.UnZipDirectory(Application.dataPath + "/AR名片模板.zip", all_project.filePath);

        btn_path = all_project.filePath + "AR名片模板/";
        // Each folder is created only when missing, before the matching SetCopy writes into it.
        // ABModel and Data are created, but nothing is copied into them here.
        if (!Directory.Exists(btn_path + "Texture")) {
            Directory.CreateDirectory(btn_path + "Texture");
        }
        StartScript.SetCopy(Application.dataPath + "/LightPrefabs/ImagePrefabs", btn_path + "Texture", "AR");
        if (!Directory.Exists(btn_path + "Source")) {
            Directory.CreateDirectory(btn_path + "Source");
        }
        StartScript.SetCopy(Application.dataPath + "/LightPrefabs/Mp4Prefabs", btn_path + "Source", "AR");
        if (!Directory.Exists(btn_path + "ABModel")) {
            Directory.CreateDirectory(btn_path + "ABModel");
        }
        if (!Directory.Exists(btn_path + "Model")) {
            Directory.CreateDirectory(btn_path + "Model");
        }
        StartScript.SetCopy(Application.dataPath + "/LightPrefabs/ModelPrefabs", btn_path + "Model", "AR");
        if (!Directory.Exists(btn_path + "Avi")) {
            Directory.CreateDirectory(btn_path + "Avi");
        }
        StartScript.SetCopy(Application.dataPath + "/LightPrefabs/AVIPrefabs", btn_path + "Avi", "AR");
        if (!Directory.Exists(btn_path + "Data")) {
            Directory.CreateDirectory(btn_path + "Data");
        }

        // Both static paths are assigned before OpenXml(false) is called.
        all_project.btn_pathorname = all_project.filePath + "AR名片模板/AR名片模板.xml";
        all_project.btn_path = all_project.filePath + "AR名片模板/";
        all_project.Instance.OpenXml(false);
    }
}
