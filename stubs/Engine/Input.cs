// Stand-in for UnityEngine.Input: the mouse state that the Player's `tap` sets for one frame; no touches.
namespace UnityEngine
{
    public static class Input
    {
        static bool down, up, held;

        static Input()
        {
            EngineLoop.EndOfFrame += () => { down = false; up = false; };
            EngineLoop.Resetting += () => { down = up = held = false; mousePosition = Vector3.zero; };
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;

        /// <summary>The host presses (true) or releases (false) the mouse at a screen point for the next frame.</summary>
        public static void SetMouse(Vector3 screenPoint, bool pressed)
        {
            mousePosition = screenPoint;
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }
    }
}
