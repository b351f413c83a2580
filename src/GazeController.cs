/*
 * Defines gaze event data, which is a single distance, and the delegate type that handlers of
 * these events must match.
 */
using UnityEngine;

public struct GazeEventArgs
{
    public float distance;
}
public delegate void GazeEventHandler(object sender, GazeEventArgs e);
