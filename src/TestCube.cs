using UnityEngine;

/// <summary>
/// On the editors' RawImage: keeps the node camera looking at the preview objects.
/// </summary>
public class TestCube : MonoBehaviour
{
    public GameObject center;

    void Update()
    {
        GameObject cam = GameObject.Find("Camera_node");
        if (center != null && cam != null)
        {
            cam.transform.LookAt(center.transform);
        }
    }
}
