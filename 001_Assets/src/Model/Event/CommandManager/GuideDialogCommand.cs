using UnityEngine;
using Hotfix;

public class GuideDialogCommand : Command
{
    public string information;
    public GuideDialogCommand() { }
    public GuideDialogCommand(int id, CommandVarietyType variety,string information, bool bexcute = false, bool bcondition = true, bool bfinish=true)
    {
    	this.id=id;
    	this.information = information;
        this.variety=variety;
        this.bexcute=bexcute;
        this.bcondition=bcondition;
        this.bfinish=bfinish;
    }

    public override void Execute()
    {
        GameUtil.GetComponent<GuideDialogPanel>(IO.panelManager.GetPanelInfo(PanelType.GuideDialogPanel).container).InitPanel(this);
    }

}
