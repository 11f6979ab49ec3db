/*
 * Holds trade-table objects by id and can destroy them all. This class only removes entries, and
 * the map is created in Awake or by InitManager.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 摆摊台管理器：每张摆摊台一个模型，由预制体 TradeTable 生成，按摆摊台 id 存放
    /// </summary>
    public class TradeTableManager : MonoBehaviour
    {
        /// <summary>
        /// 摆摊台模型，键是 TradeTable.Id
        /// </summary>
        public Dictionary<int, TradeTableModel> tradetables;

        private void Awake()
        {
            InitManager();
        }

        public void InitManager()
        {
            tradetables = new Dictionary<int, TradeTableModel>();
        }

        private void RemoveTradeTable(int id)
        {
            TradeTableModel tradeTable;
            // An unknown id is ignored, and a null or already destroyed entry is dropped from the
            // map without a destroy call.
            if (tradetables.TryGetValue(id, out tradeTable))
            {
                tradetables.Remove(id);
                if (tradeTable != null)
                {
                    GameUtil.SafeDestroy(tradeTable.gameObject);
                }
            }
        }

        /// <summary>
        /// 去掉所有摆摊台模型
        /// </summary>
        public void ClearAllTradeTable()
        {
            // The keys are copied first because RemoveTradeTable changes the dictionary during the
            // loop.
            foreach (int id in tradetables.Keys.ToList())
            {
                RemoveTradeTable(id);
            }
        }
    }
}
