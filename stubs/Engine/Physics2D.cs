// Stand-in for UnityEngine's 2D physics: colliders as axis-aligned boxes (a polygon by its bounding box), layers,
// Physics2D.OverlapPointAll, and OnTriggerEnter2D/OnTriggerExit2D sent at the end of each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Colliders come from prefab files or the game's AddComponent, never from a blank prefab's lookup.</summary>
    public abstract class Collider2D : Behaviour, INotMadeOnLookup
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public bool isTrigger;
        public Vector2 offset;

        static Collider2D()
        {
            EngineLoop.EndOfFrame += Physics2D.SendTriggers;
            EngineLoop.Resetting += () => { all.Clear(); Physics2D.touching.Clear(); };
        }

        protected Collider2D() { all.Add(this); }

        /// <summary>The local box (centre at offset) before the object's position and scale.</summary>
        internal abstract (Vector2 min, Vector2 max) LocalBox { get; }

        /// <summary>The world box: position + scaled local box (the stand-in has no rotation).</summary>
        internal (Vector2 min, Vector2 max) Bounds
        {
            get
            {
                var (min, max) = LocalBox;
                Vector3 p = transform.position, s = transform.lossyScale;
                float x1 = p.x + min.x * s.x, x2 = p.x + max.x * s.x, y1 = p.y + min.y * s.y, y2 = p.y + max.y * s.y;
                return (new Vector2(Math.Min(x1, x2), Math.Min(y1, y2)), new Vector2(Math.Max(x1, x2), Math.Max(y1, y2)));
            }
        }

        /// <summary>Enabled, on an active object of the world (not a prefab held by Resources).</summary>
        internal bool Live => !destroyed && owner != null && enabled && gameObject.activeInHierarchy && EngineLoop.InWorld(gameObject);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector2 min, Vector2 max) LocalBox =>
            (new Vector2(offset.x - size.x / 2, offset.y - size.y / 2), new Vector2(offset.x + size.x / 2, offset.y + size.y / 2));
    }

    public class PolygonCollider2D : Collider2D
    {
        /// <summary>The bounding box of the polygon's points (the prefab file gives the points).</summary>
        internal Vector2 min = new Vector2(-0.5f, -0.5f), max = new Vector2(0.5f, 0.5f);

        internal override (Vector2 min, Vector2 max) LocalBox => (min + offset, max + offset);
    }

    public struct LayerMask
    {
        /// <summary>The project's layers: Unity's built-in ones and the game's own (Clickable, Wall).</summary>
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
            ["Clickable"] = 8, ["Wall"] = 9,
        };

        /// <summary>The bits of the named layers; an unknown name adds nothing.</summary>
        public static int GetMask(params string[] layerNames) =>
            layerNames.Where(layers.ContainsKey).Aggregate(0, (mask, n) => mask | 1 << layers[n]);
    }

    public static class Physics2D
    {
        internal static readonly List<(Collider2D a, Collider2D b)> touching = new List<(Collider2D, Collider2D)>();

        /// <summary>The live colliders on the mask's layers whose box holds the point, in creation order.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) =>
            Collider2D.all.Where(c => c.Live && (layerMask & 1 << c.gameObject.layer) != 0 && Contains(c.Bounds, point)).ToArray();

        static bool Contains((Vector2 min, Vector2 max) b, Vector2 p) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;

        static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        /// <summary>Pairs (at least one a trigger, on two objects) that start or stop overlapping: both objects hear of it.</summary>
        internal static void SendTriggers()
        {
            Collider2D.all.RemoveAll(c => c.destroyed);
            var live = Collider2D.all.Where(c => c.Live).ToList();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && Overlap(live[i].Bounds, live[j].Bounds))
                        now.Add((live[i], live[j]));
            var gone = touching.Where(p => !now.Any(n => Same(n, p))).ToList();
            var added = now.Where(n => !touching.Any(p => Same(n, p))).ToList();
            touching.Clear();
            touching.AddRange(now);
            foreach (var (a, b) in gone) Tell(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in added) Tell(a, b, "OnTriggerEnter2D");
        }

        static bool Same((Collider2D a, Collider2D b) x, (Collider2D a, Collider2D b) y) => ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b);

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            if (!a.gameObject.destroyed)
                foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed).ToList()) EngineLoop.Send(mb, message, b);
            if (!b.gameObject.destroyed)
                foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed).ToList()) EngineLoop.Send(mb, message, a);
        }
    }
}
