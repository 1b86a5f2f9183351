/*
 * Holds one snapshot of pointer input: whether it is pressed and its x and y coordinates.
 */
using UnityEngine;

public struct MouseData
{
    public bool mouseDown;
    public float mouseX;
    public float mouseY;
}
