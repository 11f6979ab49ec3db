/// <summary>
/// 对话框命令
/// </summary>
public class GuideDialogCommand:Command
{
    //要显示的文本
    public string information;
    public GuideDialogCommand()
    {

    }
    /// <summary>
    /// Stores the text to show; the flags default as in the other command types (not executed,
    /// condition met, finished).
    /// </summary>
    public GuideDialogCommand(int id, CommandVarietyType variety, string information,bool bexcute=false ,bool bcondition=true,bool bfinish=true)

    {
        this.id = id;
        this.information = information;
        this.variety = variety;
        this.bexcute = bexcute;
        this.bcondition = bcondition;
        this.bfinish = bfinish;

    }
    public override void Execute()
    {
        // Finds the GuideDialogPanel component on the container registered for that panel type and
        // passes this command so the panel can read its information text; each sequence in
        // UniversalData opens that panel with a PanelCommand before its first dialog step.
        GuideDialogPanel dialogcontrol = Hotfix.GameUtil.GetComponent<GuideDialogPanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.GuideDialogPanel).container);
        dialogcontrol.InitPanel(this);

    }
}
