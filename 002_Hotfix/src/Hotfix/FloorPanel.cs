/*
 * Floor picker for a building. Awake binds four floor buttons plus the ranking, store list and map
 * buttons. InitPanel(Building) must run before any floor is chosen: it stores the building,
 * collects the scene objects Pos1 to Pos6 as store slots and creates a store at each. Choosing a
 * floor sets layer 0 to 3 and runs GetStoresByBuilding. That coroutine fetches the floor's stores,
 * unpacks their nested data, rebuilds each slot and loads the user's own store if present. It then
 * opens MainPanel with the results and closes this panel.
 */
using Model;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Hotfix
{
    public class FloorPanel : MonoBehaviour
    {
        public Building data;
        /// <summary>
        /// Zero-based floor index sent to the server: Floor1Btn sends 0 and Floor4Btn sends 3.
        /// </summary>
        public int layer;
        public Button floor1btn;
        public Button floor2btn;
        public Button floor3btn;
        public Button floor4btn;
        public Button rankingbtn;
        public Button mapbtn;
        public Button shoplistbtn;
        /// <summary>
        /// Slot positions indexed by Store.Slot; filled only by InitPanel(Building).
        /// </summary>
        public List<GameObject> gos;
        private void Awake()
        {
            InitPanel();
        }
        private void Start()
        {
        }

        private void Update()
        {
        }
        public void InitPanel()
        {
            floor1btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "Floor1Btn");
            floor2btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "Floor2Btn");
            floor3btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "Floor3Btn");
            floor4btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "Floor4Btn");
            rankingbtn = GameUtil.GetChildComponent<Button>(gameObject, "RankingBtn");
            mapbtn = GameUtil.GetChildComponent<Button>(gameObject, "MapBtn");
            shoplistbtn = GameUtil.GetChildComponent<Button>(gameObject, "ShopListBtn");
            floor1btn.onClick.AddListener(OnEnter1Floor);
            floor2btn.onClick.AddListener(OnEnter2Floor);
            floor3btn.onClick.AddListener(OnEnter3Floor);
            floor4btn.onClick.AddListener(OnEnter4Floor);
            rankingbtn.onClick.AddListener(OnShowRankingPanel);
            mapbtn.onClick.AddListener(OnEnterMap);
            shoplistbtn.onClick.AddListener(OnShowStoreListPanel);
        }
        public void InitPanel(Building data)
        {
            gos = new List<GameObject>();
            this.data = data;
            // GameObject.Find looks up active scene objects by name, so all six must exist and be
            // active. Their order in the list fixes slot numbers 0 to 5.
            gos.Add(GameObject.Find("Pos1"));
            gos.Add(GameObject.Find("Pos2"));
            gos.Add(GameObject.Find("Pos3"));
            gos.Add(GameObject.Find("Pos4"));
            gos.Add(GameObject.Find("Pos5"));
            gos.Add(GameObject.Find("Pos6"));
            for (int i = 0; i < gos.Count; i++)
            {
                // Each initial store uses the slot index for both constructor arguments, so slot 2
                // gets new Store(2, 2).
                IO.storeManager.CreateStore(new Store(i, i), gos[i].transform.position);
            }
        }

        public void OnShowRankingPanel()
        {
            IO.panelManager.OpenPanel(PanelType.RankingPanel, false, null);
        }

        public void OnShowStoreListPanel()
        {
            IO.panelManager.OpenPanel(PanelType.StoreListPanel, false, null);
        }

        public void OnEnter1Floor()
        {
            layer = 0;
            StartCoroutine(GetStoresByBuilding(data.Id,layer));
        }

        public void OnEnter2Floor()
        {
            layer = 1;
            StartCoroutine(GetStoresByBuilding(data.Id, layer));
        }

        public void OnEnter3Floor()
        {
            layer = 2;
            StartCoroutine(GetStoresByBuilding(data.Id, layer));
        }

        public void OnEnter4Floor()
        {
            layer = 3;
            StartCoroutine(GetStoresByBuilding(data.Id, layer));
        }

        public void OnEnterMap()
        {
            // Characters and stores are cleared, and the LoadData fields are set, before LoadPanel
            // opens. MapPanel is added to LoadData.open and FloorPanel to LoadData.clear.
            IO.playercharacterManager.ClearAllProcesserCharacter();
            IO.storeManager.ClearAllStore();
            LoadData.loadid = 2;
            LoadData.open.Add(PanelType.MapPanel);
            LoadData.clear.Add(PanelType.FloorPanel);
            LoadData.bloadpanel = true;
            IO.panelManager.OpenPanel(PanelType.LoadPanel);
        }

        public IEnumerator GetStoresByBuilding(int buildingId, int layer)
        {
            // The building id and the pressed floor's layer go into the query.
            string url = System.Uri.EscapeUriString(Util.game + "/storesByBuilding?buildingId=" + buildingId+"&layer="+layer);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == (int)StatusType.success)
                {
                    List<StoreModel> storeModelList = new List<StoreModel>();
                    Store[] stores = JsonConvert.DeserializeObject<Store[]>(result.info.ToString());
                    for (int i = 0; i < stores.Length; i++)
                    {
                        // Nested objects arrive loosely typed, so each is turned back into text
                        // and parsed into its concrete type.
                        stores[i].User= JsonConvert.DeserializeObject<User>(stores[i].User.ToString());
                        // Containers, UserItems and UserCharacter may each be null and are
                        // unpacked only when present; an empty UserItems array skips the item
                        // pass.
                        if (stores[i].Containers!=null)
                        {
                            Container[] containers=JsonConvert.DeserializeObject<Container[]>(stores[i].Containers.ToString());
                            foreach (Container container in containers)
                            {
                                if(container.UserItems!=null)
                                {
                                    container.UserItems = JsonConvert.DeserializeObject<UserItem[]>(container.UserItems.ToString());
                                    if(container.UserItems.Length!=0)
                                    {
                                        foreach(UserItem userItem in container.UserItems)
                                        {
                                            userItem.Item = JsonConvert.DeserializeObject<Item>(userItem.Item.ToString());
                                        }
                                    } 
                                }
                                if(container.UserCharacter!=null)
                                {
                                    UserCharacter userCharacter= JsonConvert.DeserializeObject<UserCharacter>(container.UserCharacter.ToString());
                                    userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                                    container.UserCharacter = userCharacter;
                                }
                            }
                            stores[i].Containers = containers;
                        }
                        // The slot's current store is destroyed before the fetched one is created,
                        // so each slot holds one store. Slot must be a valid index into gos, 0 to
                        // 5.
                        IO.storeManager.DestroyStore(stores[i].Slot);
                        StoreModel model = IO.storeManager.CreateStore(stores[i], gos[stores[i].Slot].transform.position);
                        storeModelList.Add(model);
                        // When the store belongs to UserData.user and State is 0, it becomes
                        // storeManager.curmodel. The loop then waits for Util.GetStoreById before
                        // handling the next store.
                        if (stores[i].User.Id == UserData.user.Id&&stores[i].State==0)
                        {
                            IO.storeManager.curmodel = model;
                            yield return StartCoroutine(Util.GetStoreById(this, stores[i].Id));
                        }
                    }
                    // MainPanel opens only after every store is rebuilt. It receives the building
                    // id, layer and store list before FloorPanel is cleared.
                    MainPanel panel = GameUtil.GetComponent<MainPanel>(IO.panelManager.OpenPanel(PanelType.MainPanel, false, null).container);
                    panel.InitPanel(buildingId, layer, storeModelList);
                    IO.panelManager.ClearPanel(PanelType.FloorPanel);
                }
                else
                {
                    // A non-success code only logs info and leaves this panel open.
                    Debug.Log(result.info.ToString());
                }
            }
        }
    }
}
