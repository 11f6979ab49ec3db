// Stand-in for the outside libraries other than Unity and DOTween: the TencentMap SDK's coordinate, Umeng analytics
// (events go nowhere) and UI Extensions' radar chart (a plain component). The SDK's other namespaces are
// only named by using lines.

// A namespace holds at least one type to be seen from another assembly: each holds an internal marker.
namespace TencentMap { internal static class Namespace { } }
namespace TencentMap.MapUI { internal static class Namespace { } }
namespace TencentMap.MapUI.Event { internal static class Namespace { } }
namespace TencentMap.Utils { internal static class Namespace { } }

namespace TencentMap.CoordinateSystem
{
    /// <summary>A map point; `lontitude` is the SDK's spelling.</summary>
    public struct Coordinate
    {
        public double latitude;
        public double lontitude;

        public Coordinate(double latitude, double lontitude) { this.latitude = latitude; this.lontitude = lontitude; }

        public static bool operator ==(Coordinate a, Coordinate b) => a.latitude == b.latitude && a.lontitude == b.lontitude;
        public static bool operator !=(Coordinate a, Coordinate b) => !(a == b);
        public override bool Equals(object o) => o is Coordinate c && this == c;
        public override int GetHashCode() => System.HashCode.Combine(latitude, lontitude);
    }

    /// <summary>The SDK's location service: only a field's type in MapPanel (whose one SDK using is this namespace).</summary>
    public class LocationManager : UnityEngine.Behaviour { }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) { }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class TFTRadarChart : Behaviour { }
}
