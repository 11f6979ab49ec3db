/// <summary>店员目录的一项（/characters、/characterShop）</summary>
public class Character : JsonModel
{
    /// <summary>
    /// Filled from server JSON; Util.GetStoreById keys each unlocked staff member in
    /// UserData.userCharacterDict by this record's CharacterType.
    /// </summary>
    public int Id;
    public string Name;
    /// <summary>店员类型 0..2</summary>
    public int CharacterType;
    public int Level;
    public int Price;
    /// <summary>工资</summary>
    public int Salary;
    /// <summary>一班的工作时长（秒）</summary>
    public int WorkTime;
    public int LevelUp4Gold;
    public string Img;
}
