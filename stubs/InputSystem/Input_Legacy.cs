// Stand-in for UnityEngine's legacy Input class (Input, Touch, TouchPhase; KeyCode is in Math): reads the same
// mouse as the Input System stand-in; touches are fed through Input.Stand_In_Touches. Also Unity's
// OnMouseDown/OnMouseDrag/OnMouseUp/OnMouseUpAsButton messages to the collider under the mouse (left button).
using System;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { var p = Mouse.current.position.ReadValue(); return new Vector3(p.x, p.y, 0); }
        }
        /// <summary>Stand-in only: the touches the host or a test feeds (none by default).</summary>
        public static Touch[] Stand_In_Touches = new Touch[0];
        public static int touchCount => Stand_In_Touches.Length;
        public static Touch GetTouch(int index) => index >= 0 && index < touchCount ? Stand_In_Touches[index] : throw new ArgumentException("Index out of bounds.");
    }

    /// <summary>The collider hit by a ray from Camera.main through the mouse, else a 2D collider at that point,
    /// gets OnMouseDown when the left button goes down, OnMouseDrag every frame it is held, OnMouseUp on release
    /// (and OnMouseUpAsButton when released over it).</summary>
    internal static class Mouse_Messages
    {
        static bool held;
        static GameObject down;

        internal static void Reset() { held = false; down = null; Input.Stand_In_Touches = new Touch[0]; }

        internal static void Step()
        {
            bool now = Mouse.current.leftButton.isPressed;
            if (now && !held) { down = Under(); World_Message.Send(down, "OnMouseDown"); }
            else if (now) World_Message.Send(down, "OnMouseDrag");
            else if (held)
            {
                World_Message.Send(down, "OnMouseUp");
                if (down != null && Under() == down) World_Message.Send(down, "OnMouseUpAsButton");
                down = null;
            }
            held = now;
        }

        static GameObject Under()
        {
            var cam = Camera.main;
            if (cam == null) return null;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit)) return hit.collider.gameObject;
            var c = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(Input.mousePosition));
            return c != null ? c.gameObject : null;
        }
    }
}
