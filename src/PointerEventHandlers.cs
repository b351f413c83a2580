using UnityEngine;


/// <summary>
/// This is passed by value, but target is a reference, so all handlers share the same Transform.
/// </summary>
public struct PointerEventArgs
{
    public uint controllerIndex;
    public uint flags;
    public float distance;
    public Transform target;
}

public delegate void PointerEventHandler(object sender, PointerEventArgs e);
