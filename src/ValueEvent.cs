using UnityEngine;

/// <summary>
/// The action a menu button adds: its value and which nodes (left/right) the new node button gets.
/// The action name is the object's name.
/// </summary>
public class ValueEvent : MonoBehaviour
{
    public int value;
    public bool Left;
    public bool Right;
}
