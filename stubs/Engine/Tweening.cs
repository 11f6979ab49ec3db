// Stand-in for DOTween (DG.Tweening): tweens step evenly at the end of every frame by the fixed 1/60 s, whatever
// the ease; a tween reads its start value on its first step, calls onUpdate each step and OnComplete at the end,
// and stops without completing once its target is destroyed or it is killed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Only named by using lines; a namespace holds a type to be seen from another assembly.
namespace DG.Tweening.Core { internal static class Namespace { } }
namespace DG.Tweening.Plugins.Options { internal static class Namespace { } }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, OutQuart, OutElastic, InOutBack }

    public abstract class Tween
    {
        public TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool killed;

        /// <summary>Advances by one frame; false once the tween is over.</summary>
        internal abstract bool Step();
    }

    public abstract class Tweener : Tween { }

    sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T end;
        readonly float duration;
        readonly Func<T, T, float, T> lerp;
        readonly UnityEngine.Object target;
        T start;
        bool begun;
        int frames;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp; this.target = target;
            Tweens.Add(this);
        }

        internal override bool Step()
        {
            if (killed || (!ReferenceEquals(target, null) && !target)) return false;
            try
            {
                if (!begun) { start = getter(); begun = true; }
                frames++;
                float elapsed = frames * Time.deltaTime;
                float t = duration <= 0 || elapsed >= duration - 1e-4f ? 1 : elapsed / duration;
                setter(t >= 1 ? end : lerp(start, end, t));
                onUpdate?.Invoke();
                if (t < 1) return true;
                onComplete?.Invoke();
            }
            catch (Exception e) { EngineLoop.LogException(e); }
            return false;
        }
    }

    /// <summary>The running tweens, stepped at the end of each frame in the order they were made.</summary>
    static class Tweens
    {
        static readonly List<Tween> running = new List<Tween>();

        static Tweens()
        {
            EngineLoop.EndOfFrame += () =>
            {
                foreach (var t in running.ToList())
                    if (!t.Step()) running.Remove(t);
            };
            EngineLoop.Resetting += running.Clear;
        }

        internal static void Add(Tween t) => running.Add(t);

        internal static float Lerp(float a, float b, float k) => a + (b - a) * k;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float k) => new Vector2(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k));
        internal static Color Lerp(Color a, Color b, float k) => new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k));
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tweener<float>(getter, setter, endValue, duration, Tweens.Lerp, null);
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            new Tweener<Vector2>(getter, setter, endValue, duration, Tweens.Lerp, null);
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            new Tweener<Color>(getter, setter, endValue, duration, Tweens.Lerp, null);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener<Vector3>(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, Tweens.Lerp, target);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener<Vector3>(() => target.position, v => target.position = v, endValue, duration, Tweens.Lerp, target);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, Tweens.Lerp, target);

        /// <summary>Turns the Euler angles (the stand-in keeps rotations as angles).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener<Vector3>(() => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v.x, v.y, v.z), endValue, duration, Tweens.Lerp, target);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            new Tweener<Color>(() => target.color, c => target.color = c, endValue, duration, Tweens.Lerp, target);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            new Tweener<Vector2>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Tweens.Lerp, target);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored, so every tween runs linearly. DOTween eases with OutQuad when no
        /// ease is set.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween without completing it; a null tween is let be, as DOTween does.</summary>
        public static void Kill(this Tween t)
        {
            if (t != null) t.killed = true;
        }
    }
}
