using UnityEngine;

/// <summary>
/// 编辑节点: isScale is true while a corner handle is being dragged to resize it.
/// </summary>
public class EditObj : MonoBehaviour {

    public bool isScale;    //是否正在缩放
}
