using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen: shows the progress of the table being read and of the file being loaded.
/// </summary>
public class LoginUI : MonoBehaviour
{
    public float progress;
    public float data;
    public Text text;

    void Awake()
    {
        text = transform.Find("Text").GetComponent<Text>();
    }

    public void SetProgress(float value)
    {
        progress = value;
        Show();
    }

    public void SetData(float value)
    {
        data = value;
        Show();
    }

    void Show()
    {
        text.text = "加载中 " + Mathf.RoundToInt(progress * 100) + "% / " + Mathf.RoundToInt(data * 100) + "%";
    }
}
