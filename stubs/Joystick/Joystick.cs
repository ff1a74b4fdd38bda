// Stands in for the Joystick Pack's Joystick (global namespace). Plain: its direction is set by the stand-in-only
// Stand_In_Set (the host or a test), standing for a finger on the stick.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    Vector2 input;

    public float Horizontal => input.x;
    public float Vertical => input.y;
    public Vector2 Direction => new Vector2(Horizontal, Vertical);

    /// <summary>Stand-in only: sets the stick's direction (each axis clamped to -1..1).</summary>
    public void Stand_In_Set(Vector2 direction) =>
        input = new Vector2(System.Math.Clamp(direction.x, -1f, 1f), System.Math.Clamp(direction.y, -1f, 1f));
}
