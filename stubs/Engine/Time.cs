// Stand-in for UnityEngine.Time: a fixed 1/60 s step per frame, so every run is the same.
namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 1f / 60f;
        public static float deltaTime => Step;
        public static float time { get; internal set; }
    }
}
