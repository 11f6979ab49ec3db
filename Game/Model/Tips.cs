/*
 * Create loads the named UI prefab under parent, or under the GUI root when parent is null. It
 * writes msg into the child Text, brings the object to the front and attaches Tips, which destroys
 * the object when life runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Model
{
    /// <summary>
    /// 一条短暂的提示文字，过一会儿自己消失
    /// </summary>
    public class Tips : MonoBehaviour
    {
        /// <summary>
        /// Seconds left. Time.deltaTime is scaled, so with timeScale 0 the toast never goes away.
        /// </summary>
        private float life = 2f;

        /// <summary>
        /// 在 GUI 最上层显示文字
        /// </summary>
        public static Tips Create(string name, string msg, Transform parent)
        {
            GameObject go = IO.assetManager.LoadGameObject(name, false, parent == null ? IO.gui.transform : parent, false, AssetType.UI);
            Hotfix.GameUtil.GetChildComponent<Text>(go, "Text").text = msg;
            go.transform.SetAsLastSibling();
            return Hotfix.GameUtil.AddComponent<Tips>(go);
        }

        private void Update()
        {
            life -= Time.deltaTime;
            if (life <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
