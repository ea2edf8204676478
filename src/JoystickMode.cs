/*
 * Lists three joystick modes: all axes, horizontal only, or vertical only.
 */
using UnityEngine;

public enum JoystickMode{
    AllAxis,
    Horizontal,
    Vertical
}
