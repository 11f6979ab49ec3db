/// <summary>店员的岗位（UserCharacter.State），数值与服务器一致</summary>
public enum CharacterState
{
    /// <summary>待命</summary>
    待命 = 0,
    /// <summary>店长</summary>
    店长 = 1,
    /// <summary>迎宾</summary>
    迎宾 = 2,
    /// <summary>后场（货架）</summary>
    后场 = 3,
    /// <summary>加工</summary>
    加工 = 4,
    /// <summary>外出探索（配送员到达）</summary>
    fly = 5
}
