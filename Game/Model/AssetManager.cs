/*
 * Loads a prefab from Resources by folder and name, instantiates it, and gives the copy the
 * prefab's name.
 */
using UnityEngine;

namespace Model
{
    /// <summary>
    /// 资源管理器：从 Resources 加载预制体并实例化
    /// </summary>
    public class AssetManager : MonoBehaviour
    {
        /// <summary>
        /// 加载预制体，实例化到 parent 下（worldPositionStays：保持预制体的世界位置），物体名与预制体同名
        /// </summary>
        public GameObject LoadGameObject(string name, bool cache, Transform parent, bool worldPositionStays = false, params AssetType[] types)
        {
            // The path is the folder from Folder followed by name.
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(Folder(types) + name), parent, worldPositionStays);
            // This replaces the "(Clone)" suffix that Instantiate adds, so the copy carries the
            // prefab's plain name.
            go.name = name;
            return go;
        }

        /// <summary>
        /// 加载预制体，放在场景根下
        /// </summary>
        public GameObject LoadGameObject(string name, bool cache, bool worldPositionStays, params AssetType[] types)
        {
            // A null parent puts the copy at the scene root.
            return LoadGameObject(name, cache, null, worldPositionStays, types);
        }

        /// <summary>
        /// 资源类型决定的文件夹
        /// </summary>
        static string Folder(AssetType[] types)
        {
            // Only the first type counts: types (A, B) give "A/", while none or null gives the
            // Resources root.
            return types == null || types.Length == 0 ? "" : types[0] + "/";
        }
    }
}
