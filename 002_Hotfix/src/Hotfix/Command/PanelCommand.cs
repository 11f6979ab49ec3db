/// <summary>
/// 面板命令
/// </summary>
public class PanelCommand : Command
{
    //要操作的面板
    public PanelType type;
    //执行面板命令
    public int command;
    public PanelCommand()
    {

    }
    /// <summary>
    /// command is a plain int code that Execute interprets, not an enum, so the compiler cannot
    /// check its value.
    /// </summary>
    public PanelCommand(int id, CommandVarietyType variety, PanelType type, int command, bool bexcute = false, bool bcondition = true, bool bfinish = true)
    {
        this.id = id;
        this.variety = variety;
        this.type = type;
        this.command = command;
        this.bexcute = bexcute;
        this.bcondition = bcondition;
        this.bfinish = bfinish;
    }
    public override void Execute()
    {

        //操作开关
        switch (command)
        {
            // Code 1 opens the panel named by type.
            case 1:
                Hotfix.IO.panelManager.OpenPanel(type);

                break;
            // Code 2 clears that panel; any other code matches no case and Execute does nothing.
            case 2:
                Hotfix.IO.panelManager.ClearPanel(type);

                break;
        }
    }
}
