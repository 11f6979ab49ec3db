/*
 * Holds the logged-in player's data and the server catalogues in static fields shared across the
 * game. CatalogueLoaded checks the five login catalogues together. The dictionaries start empty
 * and are filled or cleared elsewhere; for example, Util.GetStoreById sets store, containers,
 * userItemDict and userCharacterDict.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>登录后的玩家数据和目录数据</summary>
public static class UserData
{
    /// <summary>保存在本地的账号</summary>
    public static string account;
    public static string password;
    public static string nick;
    /// <summary>
    /// Util.GetStoreById compares its Id with store.User to recognise the player's own store; while
    /// it is null, that branch is skipped.
    /// </summary>
    public static User user;
    /// <summary>当前进入的自己的店铺（Util.GetStoreById 填写）</summary>
    public static Store store;
    /// <summary>新手引导进行到的步骤</summary>
    public static int guideId;
    /// <summary>商品目录 [BigType][MainType][Level-1]</summary>
    public static Dictionary<int, Dictionary<int, List<Item>>> itemDict = new Dictionary<int, Dictionary<int, List<Item>>>();
    /// <summary>货架目录 [BigType][MainType][Level-1]</summary>
    public static Dictionary<int, Dictionary<int, List<Shelf>>> shelfDict = new Dictionary<int, Dictionary<int, List<Shelf>>>();
    /// <summary>店员目录 [CharacterType][Level-1]</summary>
    public static Dictionary<int, Character[]> characterDict = new Dictionary<int, Character[]>();
    /// <summary>顾客目录，键为 UnLockLevel</summary>
    public static Dictionary<int, Customer> customerDict = new Dictionary<int, Customer>();
    /// <summary>升级经验表，下标 = 等级 - 1</summary>
    public static List<Explist> explistList = new List<Explist>();
    /// <summary>仓库，键为 UserItem.Id</summary>
    public static Dictionary<int, UserItem> userItemDict = new Dictionary<int, UserItem>();
    /// <summary>已解锁的店员，键为 CharacterType</summary>
    public static Dictionary<int, UserCharacter> userCharacterDict = new Dictionary<int, UserCharacter>();
    /// <summary>当前店铺的货架，键为 Container.Id</summary>
    public static Dictionary<int, Container> containers = new Dictionary<int, Container>();
    /// <summary>批发商店的限购，键为目录商品 Id</summary>
    public static Dictionary<int, StoreRule> storerules = new Dictionary<int, StoreRule>();
    /// <summary>批发商店的分类页签：键 0..5，Index 为大类 "1".."6"（ShopPanel 读前 6 个）</summary>
    public static Dictionary<int, ShopType> shoptypes = Enumerable.Range(0, 6).ToDictionary(i => i, i => new ShopType { Index = (i + 1).ToString() });

    /// <summary>
    /// 登录时读取的五张目录是否都已读到；没读全（请求失败）时清空已读到的，再次登录时重新读取
    /// </summary>
    public static bool CatalogueLoaded()
    {
        // All five must be non-empty: if items, shelves, characters and customers are loaded but
        // explistList is empty, the method returns false and clears all five.
        if (itemDict.Count > 0 && shelfDict.Count > 0 && characterDict.Count > 0 && customerDict.Count > 0 && explistList.Count > 0) return true;
        // This also clears the tables that did load, so after a false result all five are empty.
        itemDict.Clear();
        shelfDict.Clear();
        characterDict.Clear();
        customerDict.Clear();
        explistList.Clear();
        return false;
    }
}
