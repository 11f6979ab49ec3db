// 不少文件没有 using Model 就写 AssetType.X：全局别名让它们都指向 Model.AssetType。
global using AssetType = Model.AssetType;

namespace Model
{
    /// <summary>
    /// 资源的种类，传给 AssetManager.LoadGameObject、GameUtil.SetBackground。
    /// 两部分代码各起了名字，每个写法一个值。
    /// </summary>
    public enum AssetType
    {
        /// <summary>
        /// Every name has its own value, so near-duplicates such as UI, UIPanel, UI面板, UI预制体 and
        /// UI_PREFAB, or Item and ITEM, are different keys. A check against one never matches
        /// another.
        /// </summary>
        Prefab = 0,
        Sprite = 1,
        Atlas = 2,
        UI = 3,
        Alert = 4,
        Image = 5,
        UIPanel = 6,
        ShelfCommands = 7,
        ResObj = 8,
        Item = 9,
        UI面板 = 10,
        Icon = 11,
        GameObject = 12,
        AssetBundle = 13,
        Texture = 14,
        SubAB = 15,
        ShopItemIcon = 16,
        Filse = 17,
        Data = 18,
        Cafe = 19,
        AB = 20,
        角色底图 = 21,
        Round = 22,
        Resources = 23,
        Json = 24,
        店员图标 = 25,
        UI预制体 = 26,
        UI图集 = 27,
        PlayerHead = 28,
        Model = 29,
        Button = 30,
        Asset = 31,
        店员图集 = 32,
        UI_PREFAB = 33,
        ShelfSprite = 34,
        ShelfItemTexture = 35,
        Material = 36,
        InputPanel = 37,
        Image_SuCai = 38,
        Image_KuangJiaCai = 39,
        ITEM = 40,
        GameData = 41,
        Font = 42,
        /// <summary>
        /// No member has the value 43. (AssetType)43 is still a legal value, but it has no name and
        /// matches none of these members.
        /// </summary>
        DecorateSprite = 44,
        DecoratePackage = 45,
        DECORATE = 46,
        Character = 47,
        Building = 48,
        B_商店详情 = 49,
        Audio = 50,
    }
}
