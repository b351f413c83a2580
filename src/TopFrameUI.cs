using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The editor's top frame: the frame object the menus place themselves in, and the scene objects by type.
/// </summary>
public class TopFrameUI : MonoBehaviour
{
    public static TopFrameUI Instance;
    public GameObject parentGO;
    /// <summary>
    /// Scene objects by type, filled by the scene loader; the editors skip the first two entries of each list.
    /// </summary>
    public Dictionary<string, List<GameObject>> typeDic = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        Instance = this;
        parentGO = gameObject;
    }
}
