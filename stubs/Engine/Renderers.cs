// Stand-in for UnityEngine's SpriteRenderer and LineRenderer: they keep what they were given; nothing is drawn.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class LineRenderer : Behaviour
    {
        /// <summary>A new line has two points, as Unity's.</summary>
        internal readonly Vector3[] positions = { Vector3.zero, new Vector3(0, 0, 1) };

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else positions[index] = position;
        }
    }
}
