// Stand-in for UnityEngine.Camera (orthographic, for the world <-> screen conversions) and Screen.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour, INotMadeOnLookup
    {
        public float orthographicSize { get; set; } = 20;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main =>
            EngineLoop.Walk(true).Select(e => e.go).Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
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

    public static class Screen
    {
        public const int width = 1080, height = 1920;
    }
}
