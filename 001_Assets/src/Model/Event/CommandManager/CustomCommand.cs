using UnityEngine;

public class CustomCommand : Command
{
    public System.Action custom;

    public CustomCommand() { }
    public CustomCommand(int id, CommandVarietyType variety, System.Action custom, bool bexcute = false, bool bcondition = true, bool bfinish = true)
    {
        this.id = id;
        this.variety = variety;
        this.custom = custom;
        this.bexcute=bexcute;
        this.bcondition=bcondition;
        this.bfinish=bfinish;
    }

    public override void Execute()
    {
        custom?.Invoke();
    }
}
