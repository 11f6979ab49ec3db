/*
 * Lists every shelf level of one shelf type for the current store category. InitBtn(type) loads
 * one DecorateItemBtn prefab per entry in UserData.shelfDict[BigType][type] and gives each tile
 * its 1-based level and this list as owner. It stores the tiles under the type, so a tile can
 * refresh its siblings after a shelf is put in use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Model;
using Newtonsoft.Json;

namespace Hotfix
{
    public class DecorateListBtn : MonoBehaviour
    {
        public int type;
        public GameObject Content;

        /// <summary>
        /// Key is the shelf type; the value is its tiles in level order, read by
        /// DecorateItemBtn.UseShelf.
        /// </summary>
        public Dictionary<int, DecorateItemBtn[]> decorateItemBtnDict;
        public ScrollRect scrollRect;
        private void Awake()
        {
            decorateItemBtnDict = new Dictionary<int, DecorateItemBtn[]>();
            Content = GameUtil.GetChildGameObject(this.gameObject, "Scroll View", "Viewport", "Content");
            scrollRect = GameUtil.GetChildComponent<ScrollRect>(this.gameObject, "Scroll View");
        }

   

        public void InitBtn(int type)
        {
            this.type = type;


            List<DecorateItemBtn> list = new List<DecorateItemBtn>();

            // Example: three entries for this type make tiles for levels 1, 2 and 3.
            for (int i = 0; i < UserData.shelfDict[UserData.store.BigType][type].Count; i++)
            {
                DecorateItemBtn decorateItemBtn = GameUtil.AddComponent<DecorateItemBtn>(IO.assetManager.LoadGameObject("DecorateItemBtn", false, Content.transform, true, AssetType.Prefab, AssetType.Asset));
                decorateItemBtn.InitBtn(type, i + 1, this);
                list.Add(decorateItemBtn);
            }

            // Dictionary.Add throws if InitBtn runs twice for the same type.
            decorateItemBtnDict.Add(type, list.ToArray());
        }
        void Start()
        {
            
        }

        private void Update()
        {

        }


    }

}
