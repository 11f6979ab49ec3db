// Stand-in for UnityEngine.Input: the mouse state that the Player's `tap` sets for one frame; the fingers a host sets (none on a desktop).
namespace UnityEngine
{
    public static class Input
    {
        static bool down, up, held;
        static Touch[] fingers = new Touch[0];

        static Input()
        {
            EngineLoop.EndOfFrame += () => { down = false; up = false; };
            EngineLoop.Resetting += () => { down = up = held = false; mousePosition = Vector3.zero; fingers = new Touch[0]; };
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;

        /// <summary>The fingers on the screen: none unless the host sets some (the Player uses the mouse).</summary>
        public static int touchCount => fingers.Length;
        public static Touch[] touches => (Touch[])fingers.Clone();

        public static Touch GetTouch(int index) => index >= 0 && index < fingers.Length ? fingers[index] : throw new System.ArgumentException("Index out of bounds.");

        /// <summary>The host puts these fingers on the screen (none: all lifted) until it sets others.</summary>
        public static void SetTouches(params Touch[] touches) => fingers = (Touch[])touches.Clone();

        /// <summary>The host presses (true) or releases (false) the mouse at a screen point for the next frame.</summary>
        public static void SetMouse(Vector3 screenPoint, bool pressed)
        {
            mousePosition = screenPoint;
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Ended }
}
