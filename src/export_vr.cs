using UnityEngine;
using System.IO;
using System.Collections;


public class export_vr : MonoBehaviour {



    // Use this for initialization
    void Start () {

        // Cancel hides the panel by zero scale rather than deactivating it.
        transform.Find("cancel").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {

            transform.localScale = Vector3.zero;
        });
    }
    public void run(string exportPath)
    {
        StartCoroutine(go(exportPath));
    }
   public IEnumerator go(string exportPath)
    {
        // Copies the player folder next to Assets into exportPath; Replace removes every "/Assets" in the
        // path, not just the last.
        loop_path( Application.dataPath.Replace("/Assets", string.Empty)  + "/player", Application.dataPath.Replace("/Assets", string.Empty) + "/player", exportPath);
        string tem = all_project.btn_path.Replace(@"\", @"/");
        // Drops the final character, so btn_path must end with a separator; an empty path throws
        // here.
        tem = tem.Substring(0, tem.Length - 1);

        loop_path(tem, tem, exportPath + "/rplayer_export_Data");
        GameObject.Find("exportUI").GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayBackwards();

        // Everything above runs in the first frame; the coroutine never waits.
        yield break;

    }


    /// <summary>
    /// Recursive copy that maps paths by replacing header with dest in the full string.
    /// </summary>
    public void loop_path(string header, string now_node, string dest)
    {
        try
        {
            if (!Directory.Exists(dest))
            {
                Directory.CreateDirectory(dest);
               
            }
            string[] entries = Directory.GetFileSystemEntries(now_node);
            for (int i = 0; i < entries.Length; i++)
            {
                // Skips any entry whose path contains ".meta" anywhere, folders included.
                if (entries[i].Contains(".meta")) { continue; }
                if (Directory.Exists(entries[i]))
                {
                    // Every folder gets a Vive.txt with the current project and start point, also
                    // one that an earlier export created.
                    if (!Directory.Exists(entries[i].Replace(header, dest)))
                    {
                        Directory.CreateDirectory(entries[i].Replace(header, dest));
                    }

                        GameObject target = UnityEngine.GameObject.Find("ParentObj").transform.FindChild("初始点").gameObject;

                        // Project name relative to btn_path, then start point local position and
                        // Euler angles, written with the current culture's number format.
                        string[] lines = new string[]{all_project.btn_pathorname.Replace( all_project.btn_path,string.Empty)	, 
		target.transform.localPosition.x.ToString(),
	     	target.transform.localPosition.y.ToString(),
	   target.transform.localPosition.z.ToString(),
	     target.transform.localEulerAngles.x.ToString(),
	   target.transform.localEulerAngles.y.ToString(),
	     target.transform.localEulerAngles.z.ToString()};
		

        File.WriteAllLines(entries[i].Replace(header, dest) + "/Vive.txt", lines, System.Text.Encoding.UTF8);
                     
                    loop_path(header, entries[i], dest);
                }
                else if (File.Exists(entries[i]))
                {
                    File.WriteAllBytes(entries[i].Replace(header, dest), File.ReadAllBytes(entries[i]));
                }

            }
        }catch (System.Exception ex) {
            // A failed copy or a missing start point is logged and ends this folder's copy; the export
            // goes on with the rest and the panel closes.

            Debug.LogWarning(ex.Message);
        }


    }
    // Update is called once per frame
    void Update ()
    {
	
	}
}
