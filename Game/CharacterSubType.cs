/// <summary>店员的职务（UserCharacter.SubType），0 = 普通店员，数值与服务器一致</summary>
public enum CharacterSubType
{
    /// <summary>加工店员</summary>
    加工店员 = 1,
    /// <summary>到达即解锁目的地的配送员</summary>
    queen = 2
}
