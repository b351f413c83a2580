using UnityEngine;

/// <summary>
/// Line drawing state; isLine is set while a new line is being dragged out, which mutes line hover.
/// </summary>
public class LineManager : MonoBehaviour {

    public static LineManager Instance;

    public bool isLine;//是否正在画线

    void Awake()
    {
        Instance = this;
    }
}
