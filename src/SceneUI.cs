using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景界面: the transform tool buttons (Move_op, Rotation_op, Scale_op) and the announcement panel.
/// </summary>
public class SceneUI : MonoBehaviour {

    public static SceneUI Instance;

    public List<GameObject> butList = new List<GameObject>();    //工具按钮
    public GameObject announcement;    //公告面板

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// 显示公告
    /// </summary>
    public void SetAnnouncement() {
        announcement.SetActive(true);
    }
}
