using UnityEngine;

/// <summary>
/// 前视相机: orbits target at distance; x/y are the orbit angles.
/// </summary>
public class forwardCamera : MonoBehaviour {

    public bool pattern;    //环绕模式
    public Transform target;
    public float distance = 5;
    public float x;    //绕y轴角度
    public float y;    //绕x轴角度

    /// <summary>
    /// 初始化: takes the orbit angles from the pose just set; distance is kept.
    /// </summary>
    public void chushihua() {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
    }
}
