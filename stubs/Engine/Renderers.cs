// Stand-in for UnityEngine's SpriteRenderer and LineRenderer: they keep their sprite and colours; nothing is drawn.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class LineRenderer : Behaviour
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position) { }
    }
}
