using UnityEngine;

/// <summary>
/// 层级面板
/// </summary>
public class HierarchyUI : MonoBehaviour {

    public static HierarchyUI Instance;

    public GameObject panel;    //层级面板

    void Awake() {
        // Null until this object wakes; a later one replaces it.
        Instance = this;
    }

    /// <summary>
    /// 显示或隐藏层级面板
    /// </summary>
    public void GetBool(bool isShow) {
        panel.SetActive(isShow);
    }
}
