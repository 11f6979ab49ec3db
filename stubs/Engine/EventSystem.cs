// Stand-in for UnityEngine.EventSystems.EventSystem: the Player's taps are on world objects, never over the UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour, INotMadeOnLookup
    {
        static readonly EventSystem system = new EventSystem();

        public static EventSystem current => system;

        /// <summary>
        /// Always false here, unlike Unity, which returns true while the pointer is over a UI
        /// object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Only named by a `using static` line; none of its members is used.</summary>
    public class EventTrigger : Behaviour { }
}
