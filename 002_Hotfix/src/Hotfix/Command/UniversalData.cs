/*
 * Holds every scripted guide sequence in a static table keyed by sequence number, filled once by
 * the static constructor before the class is first used. Each sequence opens the guide dialog
 * panel, shows one or more dialog lines, switches the command manager to Guide and then to Normal,
 * clears the dialog panel and ends with a custom action. Sequences 2 to 5 use that action to set
 * UserData.guideId and save the user data. Sequences 1, 2, 3 and 5 then call MainPanel.StartGuide;
 * sequence 4 only saves.
 */
using System.Collections.Generic;

public class UniversalData
{
    /// <summary>
    /// Each array lists steps in run order. Ids repeat inside an array (two steps share 5, and
    /// sequence 2 uses 2 twice), so only the array position tells those steps apart.
    /// </summary>
    public static Dictionary<int, Command[]> universaldata = new Dictionary<int, Command[]>();
    static UniversalData()
    {
        // Sequence 1 ends by calling StartGuide without changing guideId or saving.
        Create(1, new Command[]
        {
            new PanelCommand(1,CommandVarietyType.Panel,PanelType.GuideDialogPanel,1),
            new GuideDialogCommand(2,CommandVarietyType.Dialog,"欢迎来到绿洲商场，快来租下一间店面，开始你的创业之路吧！"),
            new CommandCommand(3,CommandVarietyType.Command,CommandType.Guide),
            new CommandCommand(4,CommandVarietyType.Command,CommandType.Normal),
            new PanelCommand(5,CommandVarietyType.Panel,PanelType.GuideDialogPanel,2),
            new CustomCommand(5,CommandVarietyType.Custom,()=>{
                 Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
            }),
        });
        Create(2, new Command[]
        {
            new PanelCommand(1,CommandVarietyType.Panel,PanelType.GuideDialogPanel,1),
            new GuideDialogCommand(2,CommandVarietyType.Dialog,"恭喜你开店成功，肯定会招揽很多顾客！"),
            new CommandCommand(3,CommandVarietyType.Command,CommandType.Guide),
            new GuideDialogCommand(2,CommandVarietyType.Dialog," 我们还没有店铺的主要设施-货架，先去买一个货架吧！"),
            new CommandCommand(4,CommandVarietyType.Command,CommandType.Normal),
            new PanelCommand(5,CommandVarietyType.Panel,PanelType.GuideDialogPanel,2),
            new CustomCommand(5,CommandVarietyType.Custom,()=>{
                // guideId is set before the save so the saved user data holds the new value.
                UserData.guideId = 2;
                Hotfix.IO.gamedataManager.SaveUserData("user");
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
            }),
        });
        Create(3, new Command[]
        {
            new PanelCommand(1,CommandVarietyType.Panel,PanelType.GuideDialogPanel,1),
            new GuideDialogCommand(2,CommandVarietyType.Dialog,"只有货架是不够的，我们还需要进一些货品!"),
            new CommandCommand(3,CommandVarietyType.Command,CommandType.Guide),
            new CommandCommand(4,CommandVarietyType.Command,CommandType.Normal),
            new PanelCommand(5,CommandVarietyType.Panel,PanelType.GuideDialogPanel,2),
            new CustomCommand(5,CommandVarietyType.Custom,()=>{
                UserData.guideId = 4;
                Hotfix.IO.gamedataManager.SaveUserData("user");
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
            }),
        });
        Create(4, new Command[]
        {
            new PanelCommand(1,CommandVarietyType.Panel,PanelType.GuideDialogPanel,1),
            new GuideDialogCommand(2,CommandVarietyType.Dialog,"今天的顾客太少了，我们去商场里转转吧，说不定可以拉到更多客人"),
            new CommandCommand(3,CommandVarietyType.Command,CommandType.Guide),
            new CommandCommand(4,CommandVarietyType.Command,CommandType.Normal),
            new PanelCommand(5,CommandVarietyType.Panel,PanelType.GuideDialogPanel,2),
            new CustomCommand(5,CommandVarietyType.Custom,()=>{
                 // Unlike the other sequences, sequence 4 stops after saving and does not call
                 // StartGuide.
                 UserData.guideId = 6;
                Hotfix.IO.gamedataManager.SaveUserData("user");
            }),
        });
        Create(5, new Command[]
        {
            new PanelCommand(1,CommandVarietyType.Panel,PanelType.GuideDialogPanel,1),
            new GuideDialogCommand(2,CommandVarietyType.Dialog,"我们已经拥有了升级店铺的能力了，现在试试看吧"),
            new CommandCommand(3,CommandVarietyType.Command,CommandType.Guide),
            new CommandCommand(4,CommandVarietyType.Command,CommandType.Normal),
            new PanelCommand(5,CommandVarietyType.Panel,PanelType.GuideDialogPanel,2),
            new CustomCommand(5,CommandVarietyType.Custom,()=>{
                 UserData.guideId = 8;
                Hotfix.IO.gamedataManager.SaveUserData("user");
                 Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
            }),
        });


    }
    //创建命令过程
    private static void Create(int id, Command[] datas)
    {
        // Dictionary.Add throws on a repeated key, so every Create call needs its own id.
        universaldata.Add(id,datas);
    }
}
