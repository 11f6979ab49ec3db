// Stand-in for UnityEngine.GameObject: components, tag, layer, active state, lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>A blank prefab's object: Find makes missing children and GetComponent adds engine components.</summary>
        internal bool placeholder;
        private bool active = true;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, even one made outside a UI canvas; Unity
            // gives a plain new GameObject a Transform, so `transform as RectTransform` is never
            // null in this stub.
            transform = new RectTransform();
            Attach(transform);
            EngineLoop.AddRoot(this);
            foreach (var t in components) AddComponent(t);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            bool after = activeInHierarchy;
            if (!before && after) EngineLoop.Activated(this);
            if (before && !after) EngineLoop.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) EngineLoop.Register(mb);
            return c;
        }

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            var found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
            // On a placeholder object a missing engine component is created by the lookup itself;
            // Unity's GetComponent never adds a component and returns null instead.
            if (found == null && placeholder && EngineLoop.MadeOnLookup(type)) found = AddComponent(type);
            return found;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(transform, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list)
        {
            if (!t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (var child in t.children.ToList()) Collect(child, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                // Components on inactive objects are returned too, whereas Unity's
                // GetComponentInParent without includeInactive skips inactive objects.
                var c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>The first active object with this name, or a path of names.</summary>
        public static GameObject Find(string name) => EngineLoop.FindActive(name);

        /// <summary>The first active object with this tag, or null.</summary>
        public static GameObject FindWithTag(string tag) =>
            EngineLoop.Active().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }
}
