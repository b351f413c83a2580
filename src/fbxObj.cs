using UnityEngine;

/// <summary>
/// Marks a loaded model; the node editors disable it on their preview copies.
/// </summary>
public class fbxObj : MonoBehaviour
{
}
