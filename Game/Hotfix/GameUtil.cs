/*
 * Static helpers that find child objects and components by path, swap sprites loaded from
 * Resources, find scene objects by name or tag, and give a one-level item type hierarchy.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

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
            // Returns null instead of throwing when any step of the path is missing.
            GameObject child = GetChildGameObject(go, path);
            return child == null ? null : child.GetComponent<T>();
        }

        /// <summary>
        /// 按路径找子物体
        /// </summary>
        public static GameObject GetChildGameObject(this GameObject go, params string[] path)
        {
            // With no path segments the object itself is returned.
            if (path.Length == 0)
            {
                return go;
            }
            // Joining with '/' lets Transform.Find walk the whole path in one call; for example
            // "BG", "Info" finds BG/Info.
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

        public static void SafeDestroy(this GameObject go)
        {
            // A null or already destroyed object is ignored, because Unity's overloaded == treats
            // destroyed objects as null.
            if (go != null)
            {
                Object.Destroy(go);
            }
        }

        /// <summary>
        /// 换图片：资源类型决定图片所在的文件夹
        /// </summary>
        public static void SetBackground(string spriteName, Image image, params AssetType[] types)
        {
            image.sprite = LoadSprite(spriteName, types);
        }

        public static void SetBackground(string spriteName, SpriteRenderer renderer, params AssetType[] types)
        {
            renderer.sprite = LoadSprite(spriteName, types);
        }

        private static Sprite LoadSprite(string spriteName, AssetType[] types)
        {
            // Only the first type is used, as a folder named after the enum value; with no type
            // the Resources root is used. For example AssetType.UI and "Icon" load "UI/Icon".
            return Resources.Load<Sprite>((types.Length == 0 ? "" : types[0] + "/") + spriteName);
        }

        /// <summary>
        /// 场景里这个名字的物体
        /// </summary>
        public static GameObject GetGameObjectConvertedToName(string name)
        {
            // GameObject.Find only finds active objects.
            return GameObject.Find(name);
        }

        /// <summary>
        /// 场景里带这个标签的物体；场景里还没有时，载入与标签同名的预制体
        /// </summary>
        public static GameObject GetGameObjectConvertedToTag(string tag)
        {
            GameObject go = GameObject.FindWithTag(tag);
            return go != null ? go : IO.assetManager.LoadGameObject(tag, false, false, AssetType.Prefab);
        }

        /// <summary>
        /// 商品类型的上一级类型；类型只有一级，所以就是它自己
        /// </summary>
        public static int GetParentType(this int type)
        {
            return type;
        }

        /// <summary>
        /// 是否是上一级类型（只有一级，都是）
        /// </summary>
        public static bool IsParent(int type)
        {
            // Always true while GetParentType returns its input.
            return GetParentType(type) == type;
        }
    }
}
