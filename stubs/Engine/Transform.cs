// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, names and positions (no rotation maths).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else EngineLoop.RemoveRoot(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else EngineLoop.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) EngineLoop.Activated(gameObject);
            if (wasActive && !isActive) EngineLoop.Deactivated(gameObject);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            // Parent rotation is ignored: the world position is the parent's position plus the
            // scaled local offset, while Unity also rotates the offset by the parent's rotation.
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        /// <summary>
        /// A child by name or slash path; on a blank prefab the missing child is made. A copy's Unity name, "X(Clone)", finds
        /// the running copy of prefab X (the asset manager names it X) and is never made.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                // Unity's Transform.Find matches each name exactly and never creates children;
                // here a "(Clone)" suffix also matches, and a placeholder parent gets the missing
                // child made for it.
                var next = t.children.FirstOrDefault(c => (c.name == part || c.name + "(Clone)" == part) && !c.destroyed);
                if (next == null && t.gameObject.placeholder && !part.EndsWith("(Clone)"))
                {
                    var go = new GameObject(part) { placeholder = true };
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetAsFirstSibling() => Move(0);
        public void SetAsLastSibling() => Move(int.MaxValue);

        void Move(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(System.Math.Min(index, parent.children.Count), this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is just localPosition's x and y with z kept, with no anchors or pivot taken into
        /// account, unlike Unity's anchoredPosition.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
