// Stand-in for UnityEngine.Camera (orthographic, for the world <-> screen conversions), Screen and
// RectTransformUtility (a screen-space overlay canvas: its world units are screen pixels).
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour, INotMadeOnLookup
    {
        public float orthographicSize { get; set; } = 20;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main =>
            EngineLoop.Active().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) * UnitsPerPixel + c.x, (s.y - Screen.height / 2f) * UnitsPerPixel + c.y, s.z + c.z);
        }
    }

    /// <summary>The game always passes a null camera: the UI is an overlay canvas whose world space is the screen's pixels,
    /// and a RectTransform's rectangle is sizeDelta around its position (pivot in the middle, no rotation).</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world);
            Vector3 p = rect.position, s = rect.lossyScale;
            localPoint = new Vector2(s.x == 0 ? 0 : (world.x - p.x) / s.x, s.y == 0 ? 0 : (world.y - p.y) / s.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out var local);
            Vector2 half = rect.sizeDelta * 0.5f;
            return local.x >= -half.x && local.x <= half.x && local.y >= -half.y && local.y <= half.y;
        }
    }

    public static class Screen
    {
        public const int width = 1080, height = 1920;
    }
}
