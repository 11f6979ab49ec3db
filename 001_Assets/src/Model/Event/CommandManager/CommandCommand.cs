using UnityEngine;
using Hotfix;

public class CommandCommand : Command
{
    public CommandType type;

    public CommandCommand() { }
    public CommandCommand(int id, CommandVarietyType variety, CommandType type, bool bexcute = false, bool bcondition = true, bool bfinish=true)
    {
    	this.id=id;
        this.variety=variety;
        this.type=type;
        this.bexcute=bexcute;
        this.bcondition=bcondition;
        this.bfinish=bfinish;
    }

    public override void Execute()
    {
        IO.commandManager.SetCommandType(type);
    }

}
