/*
 * Spawns a rubbish object at a position: it loads the Rubbish prefab through IO.assetManager, adds
 * a RubbishModel and initialises it with new Rubbish(0, 1). The manager keeps no reference to
 * anything it creates.
 */
using Model;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 垃圾管理器：顾客丢下的垃圾由预制体 Rubbish 生成；点击清扫后垃圾自己销毁
    /// </summary>
    public class RubbishManager : MonoBehaviour
    {
        /// <summary>
        /// 在 pos 处丢下一份垃圾
        /// </summary>
        public RubbishModel CreateRubbish(Vector3 pos)
        {
            RubbishModel rubbish = GameUtil.AddComponent<RubbishModel>(IO.assetManager.LoadGameObject("Rubbish", true, true, AssetType.Prefab));
            rubbish.transform.position = pos;
            rubbish.InitRubbish(new Rubbish(0, 1));
            return rubbish;
        }
    }
}
