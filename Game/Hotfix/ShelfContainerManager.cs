/*
 * Keeps at most one shelf-container object per container id. Creating a container destroys any
 * object already stored under that id, a lookup gives null for an unknown id, and clearing
 * destroys every tracked object. The map is built in Awake, so these calls need the component to
 * have woken first; calling InitManager again drops all references but destroys no objects.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 货架管理器：店里的每个货架（Container）一个模型，由预制体 ShelfContainer 生成，按货架 id 存放
    /// </summary>
    public class ShelfContainerManager : MonoBehaviour
    {
        /// <summary>
        /// 货架模型，键是 Container.Id
        /// </summary>
        public Dictionary<int, ShelfContainer> shelfcontainers;

        /// <summary>
        /// 正在操作（升级）的货架的 id
        /// </summary>
        public int current;

        private void Awake()
        {
            InitManager();
        }

        public void InitManager()
        {
            shelfcontainers = new Dictionary<int, ShelfContainer>();
        }

        /// <summary>
        /// 在 pos 处生成货架模型；货架上有店员时，店员也一起生成
        /// </summary>
        public ShelfContainer CreateShelfContainer(Container data, Vector3 pos)
        {
            // Tearing down the old object first means that re-creating a container never leaves
            // two objects for one id.
            RemoveShelfContainer(data.Id);
            ShelfContainer shelfContainer = GameUtil.AddComponent<ShelfContainer>(IO.assetManager.LoadGameObject("ShelfContainer", true, true, AssetType.Prefab));
            shelfContainer.transform.position = pos;
            // The object is registered before InitContainer runs, so it can already be found by id
            // during its own initialisation.
            shelfcontainers[data.Id] = shelfContainer;
            shelfContainer.InitContainer(data);
            return shelfContainer;
        }

        /// <summary>
        /// 这个 id 的货架模型，没有则为 null
        /// </summary>
        public ShelfContainer GetShelfContainer(int id)
        {
            ShelfContainer shelfContainer;
            return shelfcontainers.TryGetValue(id, out shelfContainer) ? shelfContainer : null;
        }

        private void RemoveShelfContainer(int id)
        {
            ShelfContainer shelfContainer = GetShelfContainer(id);
            shelfcontainers.Remove(id);
            // A destroyed Unity object compares equal to null, so an entry destroyed elsewhere is
            // only dropped from the map.
            if (shelfContainer != null)
            {
                GameUtil.SafeDestroy(shelfContainer.gameObject);
            }
        }

        /// <summary>
        /// 去掉所有货架模型
        /// </summary>
        public void ClearAllShelfContainer()
        {
            // The keys are copied first because RemoveShelfContainer changes the dictionary during
            // the loop.
            foreach (int id in shelfcontainers.Keys.ToList())
            {
                RemoveShelfContainer(id);
            }
        }
    }
}
