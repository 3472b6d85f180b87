// Stand-in for the Unity engine: input reads what the host sets for the frame.
using System;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Ended = 3, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        /// <summary>In screen pixels from the bottom left.</summary>
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static float horizontal, vertical;
        static Touch[] touches = Array.Empty<Touch>();

        /// <summary>The host's part: the arrow keys held, each axis −1..1, until set again.</summary>
        public static void SetAxes(float horizontal, float vertical)
        {
            Input.horizontal = horizontal;
            Input.vertical = vertical;
        }

        /// <summary>The host's part: the touches of the coming frame.</summary>
        public static void SetTouches(params Touch[] frameTouches) => touches = frameTouches;

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => horizontal,
            "Vertical" => vertical,
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup."),
        };

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }
}
