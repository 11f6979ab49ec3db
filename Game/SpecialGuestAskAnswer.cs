/// <summary>贵宾图鉴的一项（/specialGuestList）</summary>
public class SpecialGuestAskAnswer : JsonModel
{
    /// <summary>
    /// Left null when the JSON has no MyCharacter key.
    /// </summary>
    public Character MyCharacter;
    /// <summary>进度 0..1</summary>
    public float Percent;
}
