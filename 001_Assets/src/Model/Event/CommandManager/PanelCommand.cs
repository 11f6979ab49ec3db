using UnityEngine;
using Hotfix;

public class PanelCommand : Command
{
    public PanelType type;

    public int command;//1 open 2 close

    public PanelCommand() { }
    public PanelCommand(int id, CommandVarietyType variety, PanelType type, int command, bool bexcute = false, bool bcondition = true, bool bfinish=true)
    {
    	this.id=id;
        this.variety=variety;
        this.type=type;
        this.command=command;
        this.bexcute=bexcute;
        this.bcondition=bcondition;
        this.bfinish=bfinish;
    }

    public override void Execute()
    {
        switch(command)
        {
        	case 1:
			IO.panelManager.OpenPanel(type);
				break;
			case 2:
			IO.panelManager.ClearPanel(type);
				break;
		}
        
    }

}
