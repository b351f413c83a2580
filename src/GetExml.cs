/*
 * Loads two text tables from StreamingAssets into static string dictionaries and serves lookups
 * from them. Start launches a coroutine that waits until all_project.Instance exists. It then
 * reads GameTable.txt and after that AttributeTable.txt, calling all_project.Instance.SetUrl as
 * soon as the second file has been read. Rows are added one per frame, so a lookup made during
 * loading returns the not-found text for any key not yet read.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class GetExml : MonoBehaviour {
    GameObject parentGO;
    public UnityEngine.UI.Scrollbar sli;
    public static GetExml Instance;

    private static Dictionary<string, string> gameStrDic = new Dictionary<string, string>();
    private static Dictionary<string, List<string>> componentStrDic = new Dictionary<string, List<string>>();
    private static Dictionary<string, string> attributeStrDic = new Dictionary<string, string>();

    string text;
    string key = string.Empty;
    string value = string.Empty;
    string[] strS = new string[0];
    string[] stringS = new string[0];

    void Awake() {

    }

    void Start() {
        parentGO = this.gameObject;
        Instance = this.GetComponent<GetExml>();
        StartCoroutine(GetFile());
    }

    /// <summary>
    /// A missing key returns a not-found message with the key appended instead of throwing;
    /// GetAttribute behaves the same way.
    /// </summary>
    public static string GetGame(string key) {
        if (gameStrDic.ContainsKey(key)) {
            return gameStrDic[key];
        }
        return "没有找到 , key = " + key;
    }
    public static string GetAttribute(string key) {
        if (attributeStrDic.ContainsKey(key)) {
            return attributeStrDic[key];
        }
        return "没有找到 , key = " + key;
    }

    IEnumerator GetFile() {
        yield return new WaitForSeconds(.5f);
        // Polled every half second; the second table's read calls into all_project.Instance, so
        // loading does not begin before it exists.
        while (null == all_project.Instance) {
            yield return new WaitForSeconds(.5f);
        }

        WWW www = new WWW("file://" + Application.streamingAssetsPath + "/Table/GameTable.txt");
        yield return www;
        if (www.error == null) {
            text = www.text;

            // Row 0 is skipped as a header, and so is the last split element: "header\nA   x\nB
            // y\n" splits into four parts and the loop reads only i = 1 and 2.
            strS = text.Split('\n');

            for (int i = 1; i < strS.Length - 1; i++) {
                // Columns are separated by exactly three spaces. A row without that separator
                // yields one element, and reading index 1 throws. Dictionary.Add throws on a
                // repeated key.
                stringS = strS[i].Split(new string[] { "   " }, System.StringSplitOptions.None);

                key = stringS[0];
                value = stringS[1];
                gameStrDic.Add(key, value);
                yield return null;
            }

        } else {
            Debug.LogError("读取错误！");
        }

        www.Dispose();
        www = new WWW("file://" + Application.streamingAssetsPath + "/Table/AttributeTable.txt");
        yield return www;

        if (www.error == null) {
            text = www.text;
            all_project.Instance.SetUrl();
            strS = text.Split('\n');

            for (int i = 1; i < strS.Length - 1; i++) {
                stringS = strS[i].Split(new string[] { "   " }, System.StringSplitOptions.None);

                key = stringS[0];
                value = stringS[1];
                attributeStrDic.Add(key, value);
                yield return null;
            }
        } else {
            Debug.LogError("读取错误！");
        }
        www.Dispose();
    }

}
