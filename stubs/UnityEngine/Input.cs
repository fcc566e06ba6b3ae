// Stand-in for UnityEngine.Input (mouse only). There is no device: the host
// sets the mouse with Input.mousePosition and Input.SetMouseButton; a press or release set between
// frames is seen by GetMouseButtonDown/Up during the next frame.
namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly int[] downFrame = { -1, -1, -1 };
        static readonly int[] upFrame = { -1, -1, -1 };

        /// <summary>The pointer in screen pixels (set by the host).</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host side: presses (true) or releases (false) a mouse button.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed;
            if (pressed) downFrame[button] = Time.frameCount + 1;
            else upFrame[button] = Time.frameCount + 1;
        }

        public static bool GetMouseButton(int button) => held[button];

        public static bool GetMouseButtonDown(int button) => downFrame[button] == Time.frameCount;

        public static bool GetMouseButtonUp(int button) => upFrame[button] == Time.frameCount;
    }
}
