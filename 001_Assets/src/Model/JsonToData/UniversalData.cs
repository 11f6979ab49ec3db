using System.Collections.Generic;
using Hotfix;

public class UniversalData
{
    public static Dictionary<int, Command[]> universaldata;
    static UniversalData()
    {
        universaldata = new Dictionary<int, Command[]>();
        //Guide test
        Create(1, new Command[]{ new PanelCommand(1,CommandVarietyType.open,PanelType.GuideDialogPanel,1,false,true,true),
                                new GuideDialogCommand(2,CommandVarietyType.mouse,"欢迎来到绿洲商场，快来租下一间店面，开始你的创业之路吧！",false,true,true)
                                ,new CommandCommand(3,CommandVarietyType.wait,CommandType.MouseCondition,false,true,true),new CommandCommand(4,CommandVarietyType.wait,CommandType.None,false,true,true)
                                ,new PanelCommand(5,CommandVarietyType.open,PanelType.GuideDialogPanel,2,false,true,true)
                                ,new CustomCommand(5,CommandVarietyType.custom,()=>{(IO.panelManager.GetPanelInfo(PanelType.Main).container.GetComponent<MainPanel>()).StartGuide();},false,true,true)
                            });
        //Guide2 test
        Create(2, new Command[] { new PanelCommand(1,CommandVarietyType.open,PanelType.GuideDialogPanel,1,false,true,true),
                                new GuideDialogCommand(2,CommandVarietyType.mouse,"恭喜你开店成功，肯定会招揽很多顾客！",false,true,true)
                                ,new CommandCommand(3,CommandVarietyType.wait,CommandType.MouseCondition,false,true,true)
                                ,new GuideDialogCommand(2,CommandVarietyType.mouse," 我们还没有店铺的主要设施-货架，先去买一个货架吧！",false,true,true)
                                ,new CommandCommand(4,CommandVarietyType.wait,CommandType.None,false,true,true)
                                ,new PanelCommand(5,CommandVarietyType.open,PanelType.GuideDialogPanel,2,false,true,true)
                                ,new CustomCommand(5,CommandVarietyType.custom,()=>{UserData.guideId=2;IO.gamedataManager.SaveUserData("user");IO.panelManager.GetPanelInfo(PanelType.Main).container.GetComponent<MainPanel>().StartGuide();},false,true,true)
                            });
        //Guide3 test
        Create(3, new Command[] { new PanelCommand(1,CommandVarietyType.open,PanelType.GuideDialogPanel,1,false,true,true)
                            	,new GuideDialogCommand(2,CommandVarietyType.mouse,"只有货架是不够的，我们还需要进一些货品!",false,true,true)
                    			,new CommandCommand(3,CommandVarietyType.wait,CommandType.MouseCondition,false,true,true),new CommandCommand(4,CommandVarietyType.wait,CommandType.None,false,true,true)
                    			,new PanelCommand(5,CommandVarietyType.open,PanelType.GuideDialogPanel,2,false,true,true)
                                ,new CustomCommand(5,CommandVarietyType.custom,()=>{UserData.guideId=4;IO.gamedataManager.SaveUserData("user");IO.panelManager.GetPanelInfo(PanelType.Main).container.GetComponent<MainPanel>().StartGuide();},false,true,true)
                            });
        //Guide4 test
        Create(4, new Command[] { new PanelCommand(1,CommandVarietyType.open,PanelType.GuideDialogPanel,1,false,true,true)
                            	,new GuideDialogCommand(2,CommandVarietyType.mouse,"今天的顾客太少了，我们去商场里转转吧，说不定可以拉到更多客人",false,true,true)
                    			,new CommandCommand(3,CommandVarietyType.wait,CommandType.MouseCondition,false,true,true),new CommandCommand(4,CommandVarietyType.wait,CommandType.None,false,true,true)
                                ,new PanelCommand(5,CommandVarietyType.open,PanelType.GuideDialogPanel,2,false,true,true)
                                ,new CustomCommand(5,CommandVarietyType.custom,()=>{UserData.guideId=6;IO.gamedataManager.SaveUserData("user");},false,true,true)
                            });

        Create(5, new Command[] { new PanelCommand(1,CommandVarietyType.open,PanelType.GuideDialogPanel,1,false,true,true)
                            	,new GuideDialogCommand(2,CommandVarietyType.mouse,"我们已经拥有了升级店铺的能力了，现在试试看吧",false,true,true)
                    			,new CommandCommand(3,CommandVarietyType.wait,CommandType.MouseCondition,false,true,true),new CommandCommand(4,CommandVarietyType.wait,CommandType.None,false,true,true)
                                ,new PanelCommand(5,CommandVarietyType.open,PanelType.GuideDialogPanel,2,false,true,true)
                                ,new CustomCommand(5,CommandVarietyType.custom,()=>{UserData.guideId=8;IO.gamedataManager.SaveUserData("user");IO.panelManager.GetPanelInfo(PanelType.Main).container.GetComponent<MainPanel>().StartGuide();},false,true,true)
                            });
    }


    static void Create(int id,Command[] datas)
    {
        universaldata.Add(id,datas);
    }
}
