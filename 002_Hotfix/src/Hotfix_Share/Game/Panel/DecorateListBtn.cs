/*
 * Holds the scrolling list of shelf levels for one shelf type. It keeps the created tiles by type
 * so that each tile can refresh its siblings.
 */
using System.Collections.Generic;
using Model;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using IO = Hotfix.IO;
    public class DecorateListBtn : MonoBehaviour
    {
        public int type;
        public GameObject Content;
        public Dictionary<int, DecorateItemBtn[]> decorateItemBtnDict;
        public ScrollRect scrollRect;
        void Awake()
        {
            decorateItemBtnDict = new Dictionary<int, DecorateItemBtn[]>();
            Content = Hotfix.GameUtil.GetChildGameObject(this.gameObject, "Scroll View", "Viewport", "Content");
            scrollRect = Hotfix.GameUtil.GetChildComponent<ScrollRect>(gameObject, "Scroll View");
        }

        /// <summary>
        /// Awake must run first, because it creates the dictionary and finds Content. One tile is
        /// created per level, numbered from 1: with three levels the tiles get 1, 2 and 3. Calling
        /// this twice for the same type makes Dictionary.Add throw.
        /// </summary>
        public void InitBtn(int type)
        {
            this.type = type;
            List<DecorateItemBtn> decorateItemBtns = new List<DecorateItemBtn>();
            for (int i = 1; i <= UserData.shelfDict[UserData.store.BigType][type].Count; i++)
            {
                var d = Hotfix.GameUtil.AddComponent<DecorateItemBtn>(Model.IO.assetManager.LoadGameObject("DecorateItemBtn", false, Content.transform, true, AssetType.AB, AssetType.UI预制体));
                d.InitBtn(type, i, this);
                decorateItemBtns.Add(d);
            }
            decorateItemBtnDict.Add(type, decorateItemBtns.ToArray());
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
