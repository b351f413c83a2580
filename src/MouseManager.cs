using UnityEngine;

/// <summary>
/// Scene mouse handling; isThis is false while a node editor panel has the mouse.
/// </summary>
public class MouseManager : MonoBehaviour
{
    public bool isThis = true;
}
