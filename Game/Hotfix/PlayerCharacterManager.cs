/*
 * Spawns and tracks the characters on screen, with one dictionary for each role keyed by id. Each
 * Create method first removes and destroys any character already under that id, then loads the
 * role's prefab, adds the matching component, records it and initialises it. Remove and ClearAll
 * drop entries and destroy their objects. InitManager replaces all dictionaries with empty ones
 * and destroys nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using TencentMap.CoordinateSystem;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 角色管理器：顾客、店员、店长、迎宾、配送员和贵宾，各由自己的预制体生成，按 id 存放
    /// </summary>
    public class PlayerCharacterManager : MonoBehaviour
    {
        /// <summary>
        /// 顾客，键是顾客的编号 Customer.Id
        /// </summary>
        public Dictionary<int, CustomerCharacter> customercharacters;

        /// <summary>
        /// 店员，键是 UserCharacter.Id
        /// </summary>
        public Dictionary<int, ShopEmployeeCharacter> shopemployeecharacters;

        /// <summary>
        /// 店长，键是 UserCharacter.Id
        /// </summary>
        public Dictionary<int, StoreManagerCharacter> storemanagercharacters;

        /// <summary>
        /// 迎宾，键是 UserCharacter.Id
        /// </summary>
        public Dictionary<int, DoorKeeperCharacter> doorkeepercharacters;

        /// <summary>
        /// 地图上的配送员，键是 UserCharacter.Id
        /// </summary>
        public Dictionary<int, ProcesserCharacter> processercharacters;

        /// <summary>
        /// 贵宾
        /// </summary>
        public Dictionary<int, SpecialCharacter> specialcharacters;

        /// <summary>
        /// The dictionaries are filled here, so they exist as soon as GManager adds this component.
        /// </summary>
        private void Awake()
        {
            InitManager();
        }

        public void InitManager()
        {
            // Calling this again only swaps in new dictionaries; characters already spawned stay
            // in the scene but are no longer tracked.
            customercharacters = new Dictionary<int, CustomerCharacter>();
            shopemployeecharacters = new Dictionary<int, ShopEmployeeCharacter>();
            storemanagercharacters = new Dictionary<int, StoreManagerCharacter>();
            doorkeepercharacters = new Dictionary<int, DoorKeeperCharacter>();
            processercharacters = new Dictionary<int, ProcesserCharacter>();
            specialcharacters = new Dictionary<int, SpecialCharacter>();
        }

        /// <summary>
        /// 生成一位顾客：从 pos 出发，去 report 指定的店铺
        /// </summary>
        public CustomerCharacter CreateCustomerCharacter(Customer data, Vector3 pos, Report report)
        {
            // Spawning an id that already exists replaces the old character, so each id maps to
            // one character.
            RemoveCustomerCharacter(data.Id);
            CustomerCharacter character = GameUtil.AddComponent<CustomerCharacter>(IO.assetManager.LoadGameObject("Customer", true, true, AssetType.Prefab));
            // Stored before InitCharacter, so the character can already be found while it
            // initialises.
            customercharacters[data.Id] = character;
            character.InitCharacter(data, pos, report);
            return character;
        }

        public void RemoveCustomerCharacter(int id)
        {
            // Unknown ids are ignored.
            Remove(customercharacters, id);
        }

        public void ClearAllCustomerCharacter()
        {
            ClearAll(customercharacters);
        }

        /// <summary>
        /// 生成一位店员，站在 pos
        /// </summary>
        public ShopEmployeeCharacter CreateShopEmployeeCharacter(UserCharacter data, Vector3 pos)
        {
            RemoveShopEmployeeCharacter(data.Id);
            // Clerks get their position through InitCharacter.
            ShopEmployeeCharacter character = GameUtil.AddComponent<ShopEmployeeCharacter>(IO.assetManager.LoadGameObject("ShopEmployee", true, true, AssetType.Prefab));
            shopemployeecharacters[data.Id] = character;
            character.InitCharacter(data, pos);
            return character;
        }

        public void RemoveShopEmployeeCharacter(int id)
        {
            Remove(shopemployeecharacters, id);
        }

        public void ClearAllShopEmployeeCharacter()
        {
            ClearAll(shopemployeecharacters);
        }

        /// <summary>
        /// 生成店长，站在 pos
        /// </summary>
        public StoreManagerCharacter CreateStoreManagerCharacter(UserCharacter data, Vector3 pos)
        {
            RemoveStoreManagerCharacter(data.Id);
            StoreManagerCharacter character = GameUtil.AddComponent<StoreManagerCharacter>(IO.assetManager.LoadGameObject("StoreManager", true, true, AssetType.Prefab));
            // Unlike customers and clerks, the store manager is placed here before InitCharacter,
            // which gets only the data.
            character.transform.position = pos;
            storemanagercharacters[data.Id] = character;
            character.InitCharacter(data);
            return character;
        }

        public void RemoveStoreManagerCharacter(int id)
        {
            Remove(storemanagercharacters, id);
        }

        public void ClearAllStoreManagerCharacter()
        {
            ClearAll(storemanagercharacters);
        }

        /// <summary>
        /// 生成迎宾，站在 pos
        /// </summary>
        public DoorKeeperCharacter CreateDoorKeeperCharacter(UserCharacter data, Vector3 pos)
        {
            RemoveDoorKeeperCharacter(data.Id);
            DoorKeeperCharacter character = GameUtil.AddComponent<DoorKeeperCharacter>(IO.assetManager.LoadGameObject("DoorKeeper", true, true, AssetType.Prefab));
            // Placed before InitCharacter, as for the store manager.
            character.transform.position = pos;
            doorkeepercharacters[data.Id] = character;
            character.InitCharacter(data);
            return character;
        }

        public void RemoveDoorKeeperCharacter(int id)
        {
            Remove(doorkeepercharacters, id);
        }

        public void ClearAllDoorKeeperCharacter()
        {
            ClearAll(doorkeepercharacters);
        }

        /// <summary>
        /// 在地图上生成配送员：站在 coordinate；target 不是空坐标时，按 data 的出发、到达时间往 target 走
        /// </summary>
        public ProcesserCharacter CreateProcesserCharacter(UserCharacter data, Coordinate coordinate, Coordinate target)
        {
            // Calls Remove directly, because couriers have no public remove method.
            Remove(processercharacters, data.Id);
            ProcesserCharacter character = GameUtil.AddComponent<ProcesserCharacter>(IO.assetManager.LoadGameObject("Processer", true, true, AssetType.Prefab));
            processercharacters[data.Id] = character;
            character.InitCharacter(data, coordinate, target);
            // Movement starts only when target differs from the default Coordinate and both the
            // start and end times are set; otherwise the courier just stands at coordinate.
            if (target != default(Coordinate) && !string.IsNullOrEmpty(data.StartTime) && !string.IsNullOrEmpty(data.EndTime))
            {
                // Called after InitCharacter, so the courier starts from coordinate.
                character.Move(target);
            }
            return character;
        }

        /// <summary>
        /// 这个 id 的配送员，没有则为 null
        /// </summary>
        public ProcesserCharacter GetProcesserCharacter(int id)
        {
            ProcesserCharacter character;
            // Unlike indexing the dictionary, an unknown id gives null rather than an exception.
            return processercharacters.TryGetValue(id, out character) ? character : null;
        }

        public void ClearAllProcesserCharacter()
        {
            ClearAll(processercharacters);
        }

        public void ClearAllSpecialCharacter()
        {
            // Clears whatever entries callers put in the public specialcharacters table.
            ClearAll(specialcharacters);
        }

        /// <summary>
        /// 去掉一个角色：从表里删掉，物体销毁
        /// </summary>
        private static void Remove<T>(Dictionary<int, T> characters, int id) where T : CharacterBase
        {
            T character;
            // The entry is removed even when its component is already destroyed; the null check
            // below uses Unity's equality, which treats a destroyed component as null.
            if (characters.TryGetValue(id, out character))
            {
                characters.Remove(id);
                if (character != null)
                {
                    GameUtil.SafeDestroy(character.gameObject);
                }
            }
        }

        private static void ClearAll<T>(Dictionary<int, T> characters) where T : CharacterBase
        {
            // The keys are copied to a list first, because Remove changes the dictionary during
            // the loop.
            foreach (int id in characters.Keys.ToList())
            {
                Remove(characters, id);
            }
        }
    }
}
