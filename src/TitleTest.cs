using UnityEngine;

/// <summary>
/// 标题: _isActive says whether its child panels stay shown when a click lands outside them.
/// </summary>
public class TitleTest : MonoBehaviour {

    public bool _isActive;    //是否显示
}
