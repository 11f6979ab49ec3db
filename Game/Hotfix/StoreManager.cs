/*
 * Tracks one StoreModel per floor slot, and the player's own store in curmodel. Every creation
 * tears down the slot's current model first, and each teardown clears curmodel if it pointed at
 * that model. RemoveStore turns an occupied slot back into an empty one at the same position. The
 * slot map is built in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 店铺管理器：楼层上每个位置（Slot）一个店铺模型，由预制体 Store 生成
    /// </summary>
    public class StoreManager : MonoBehaviour
    {
        /// <summary>
        /// 楼层上的店铺模型，键是店铺的位置 Slot
        /// </summary>
        public Dictionary<int, StoreModel> stores;

        /// <summary>
        /// 玩家自己的店铺模型
        /// </summary>
        public StoreModel curmodel;

        private void Awake()
        {
            InitManager();
        }

        public void InitManager()
        {
            stores = new Dictionary<int, StoreModel>();
        }

        /// <summary>
        /// 在 pos 处生成店铺模型，占住 data.Slot；这个位置原有的模型先拆掉
        /// </summary>
        public StoreModel CreateStore(Store data, Vector3 pos)
        {
            // If the old model was curmodel, curmodel is now null and the caller must assign it
            // again.
            DestroyStore(data.Slot);
            StoreModel storeModel = GameUtil.AddComponent<StoreModel>(IO.assetManager.LoadGameObject("Store", true, true, AssetType.Prefab));
            storeModel.transform.position = pos;
            storeModel.InitStore(data);
            // The model is stored only after InitStore returns, so GetStore(data.Slot) gives null
            // during initialisation.
            stores[data.Slot] = storeModel;
            return storeModel;
        }

        /// <summary>
        /// 这个位置上的店铺模型，没有则为 null
        /// </summary>
        public StoreModel GetStore(int slot)
        {
            StoreModel storeModel;
            return stores.TryGetValue(slot, out storeModel) ? storeModel : null;
        }

        /// <summary>
        /// 拆掉这个位置上的店铺模型（重新生成之前用）；没有则什么也不做
        /// </summary>
        public void DestroyStore(int slot)
        {
            StoreModel storeModel = GetStore(slot);
            stores.Remove(slot);
            if (storeModel == null)
            {
                return;
            }
            // Keeps curmodel from pointing at a destroyed model.
            if (curmodel == storeModel)
            {
                curmodel = null;
            }
            GameUtil.SafeDestroy(storeModel.gameObject);
        }

        /// <summary>
        /// 店铺关闭后，把它从楼层上去掉：这个位置变回空位（顾客照样能走到，也能再租）
        /// </summary>
        public void RemoveStore(int slot)
        {
            StoreModel storeModel = GetStore(slot);
            if (storeModel == null)
            {
                return;
            }
            // Example: closing slot 3 builds new Store(3, 3), with Id and Slot both 3 and no User,
            // at the old position. CreateStore destroys the old model first.
            CreateStore(new Store(slot, slot), storeModel.transform.position);
        }

        /// <summary>
        /// 去掉所有店铺模型
        /// </summary>
        public void ClearAllStore()
        {
            foreach (int slot in stores.Keys.ToList())
            {
                DestroyStore(slot);
            }
            // Also clears a curmodel that was never held in any slot.
            curmodel = null;
        }
    }
}
