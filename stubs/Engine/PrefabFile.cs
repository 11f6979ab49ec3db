// Stand-in for a Unity prefab asset in its plainest form: Resources.Load<GameObject>("Prefab/Store") reads
// <AppContext.BaseDirectory>/Resources/Prefab/Store.json when that file exists. The file is one object:
//   {
//     "tag": "Store",                         optional, default "Untagged"
//     "layer": "Clickable",                   optional, a layer name (LayerMask's table), default "Default"
//     "position": [0, 0],                     optional, the local position [x, y] or [x, y, z]
//     "box": { "size": [2, 1], "offset": [0, 0.5], "isTrigger": false },   optional, a BoxCollider2D
//     "polygon": { "points": [[0, 0], [2, 0], [1, 1]], "isTrigger": false }, optional, a PolygonCollider2D (its bounding box)
//     "children": [ { "name": "Pos1", ...the same fields... } ]             optional
//   }
// The prefab stays a blank placeholder otherwise: Find makes the children the file does not name, GetComponent adds
// the engine's UI components; colliders exist only where the file gives them.
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        /// <summary>The prefab read from Resources/PATH.json, or null when there is no such file.</summary>
        internal static GameObject Load(string path, string name)
        {
            string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            var go = EngineLoop.MakePrefab(name);
            Fill(go, doc.RootElement);
            return go;
        }

        static void Fill(GameObject go, JsonElement e)
        {
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer))
            {
                if (!LayerMask.layers.TryGetValue(layer.GetString(), out int index)) throw new InvalidDataException("unknown layer: " + layer.GetString());
                go.layer = index;
            }
            if (e.TryGetProperty("position", out var position)) go.transform.localPosition = Vector(position);
            if (e.TryGetProperty("box", out var box))
            {
                var c = go.AddComponent<BoxCollider2D>();
                if (box.TryGetProperty("size", out var size)) c.size = Vector(size);
                if (box.TryGetProperty("offset", out var offset)) c.offset = Vector(offset);
                if (box.TryGetProperty("isTrigger", out var trigger)) c.isTrigger = trigger.GetBoolean();
            }
            if (e.TryGetProperty("polygon", out var polygon))
            {
                var c = go.AddComponent<PolygonCollider2D>();
                var points = polygon.GetProperty("points").EnumerateArray().Select(p => (Vector2)Vector(p)).ToList();
                c.min = new Vector2(points.Min(p => p.x), points.Min(p => p.y));
                c.max = new Vector2(points.Max(p => p.x), points.Max(p => p.y));
                if (polygon.TryGetProperty("isTrigger", out var trigger)) c.isTrigger = trigger.GetBoolean();
            }
            if (e.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray())
                {
                    var sub = new GameObject(child.GetProperty("name").GetString()) { placeholder = true };
                    sub.transform.SetParent(go.transform, false);
                    Fill(sub, child);
                }
        }

        static Vector3 Vector(JsonElement e)
        {
            var n = e.EnumerateArray().Select(v => v.GetSingle()).ToArray();
            return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
        }
    }
}
