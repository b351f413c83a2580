/*
 * Defines the data a click event carries and the handler delegate that receives it along with its
 * sender.
 */
using UnityEngine;


public struct ClickedEventArgs
{
    public uint controllerIndex;
    public uint flags;
    public float padX, padY;
}

public delegate void ClickedEventHandler(object sender, ClickedEventArgs e);
