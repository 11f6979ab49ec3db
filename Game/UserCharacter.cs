/// <summary>玩家雇的店员，也是地图上的配送员</summary>
public class UserCharacter : JsonModel
{
    public int Id;
    public Character Character;
    public CharacterState State;
    public CharacterSubType SubType;
    public bool Working;
    public int WorkTimer;
    /// <summary>"yyyy-MM-ddTHH:mm:ss"</summary>
    public string StartTime;
    /// <summary>"yyyy-MM-ddTHH:mm:ss"</summary>
    public string EndTime;
    /// <summary>
    /// The field notes give X as latitude and Y as longitude, the reverse of the world axes, where
    /// x is east. Coordinate takes latitude first, so build it as Coordinate(FromX, FromY) and
    /// likewise for To.
    /// </summary>
    public ArchitectureType FromType;
    public int FromId;
    public string FromName;
    /// <summary>出发点纬度</summary>
    public double FromX;
    /// <summary>出发点经度</summary>
    public double FromY;
    public ArchitectureType ToType;
    public int ToId;
    public string ToName;
    /// <summary>目的地纬度</summary>
    public double ToX;
    /// <summary>目的地经度</summary>
    public double ToY;
}
