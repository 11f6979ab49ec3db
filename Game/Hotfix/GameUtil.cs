using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 常用的物体和组件查找
    /// </summary>
    public static class GameUtil
    {
        /// <summary>
        /// 按路径找子物体上的组件
        /// </summary>
        public static T GetChildComponent<T>(this GameObject go, params string[] path) where T : Component
        {
            GameObject child = GetChildGameObject(go, path);
            return child == null ? null : child.GetComponent<T>();
        }

        /// <summary>
        /// 按路径找子物体
        /// </summary>
        public static GameObject GetChildGameObject(this GameObject go, params string[] path)
        {
            if (path.Length == 0)
            {
                return go;
            }
            Transform child = go.transform.Find(string.Join("/", path));
            return child == null ? null : child.gameObject;
        }

        public static T GetComponent<T>(GameObject go)
        {
            return go.GetComponent<T>();
        }

        public static T AddComponent<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }
    }
}
