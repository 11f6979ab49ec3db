/*
 * Tests the main panel's report log, the self-closing service rating, the Task and Wait panels,
 * the ranking, the user panel's tabs and the guide tutorial. Each test runs in a fresh GameRun,
 * with accounts and stores made on the server before logging in. Main fetches the MainPanel
 * component, so it only works while that panel is open. StorePath turns a store slot into the
 * Player path of its scene object. The guide tests step UserData.guideId through taps and clicks,
 * then check that it survives a reboot but is not carried over to another account.
 */
using System.Linq;
using Hotfix;
using Xunit;

namespace Game.Tests
{
    /// <summary>The activity log, the ranking, the profile with its VIP book, and the guide tutorial.</summary>
    public class GuideAndLogTests
    {
        static MainPanel Main => IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();

        /// <summary>
        /// Every store object is named Store, so the Player addresses them by index. This tries
        /// Store[1] to Store[12] quietly and returns the first whose StoreModel is the manager's
        /// model for the slot; First throws when none matches.
        /// </summary>
        static string StorePath(GameRun run, int slot)
        {
            var model = IO.storeManager.GetStore(slot);
            return Enumerable.Range(1, 12).Select(n => "Store[" + n + "]")
                .First(path => run.Player.Find(path, quiet: true)?.GetComponent<StoreModel>() == model);
        }

        [Fact]
        public void ReportsFillTheLogWhichReportTogglesAndARowOpensInReportPanel()
        {
            using var run = new GameRun();
            GameRun.Ask(run.MakeAccount("ann", "pw", "Ann"), "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
            run.LogIn("ann", "pw");

            // Two reports give two ReportBtn rows after a frame. The first Report click changes
            // Report/Scroll View and leaves the second report's text absent from MainPanel. The
            // second click toggles it back so that row 2 can be clicked.
            Main.ShowReport("发了一张传单出去");
            Main.ShowReport("交易了一位顾客");
            run.Do("wait 0.1");
            Assert.Equal(2, Main.reportContent.GetComponentsInChildren<ReportBtn>().Length);
            Assert.Contains("Report/Scroll View", run.Do("click MainPanel/Report"));
            Assert.DoesNotContain("交易了一位顾客", run.Player.Show("MainPanel"));
            run.Do("click MainPanel/Report");
            // ReportBtn[2] is the later report, and ReportPanel repeats its text in both Tips/Text
            // and Info.
            run.Do("click Content/ReportBtn[2]");

            Assert.Contains("\"交易了一位顾客\"", run.Player.Show("ReportPanel/BG/Tips/Text"));
            Assert.Contains("\"交易了一位顾客\"", run.Player.Show("ReportPanel/BG/Info"));
            run.Do("click ReportPanel/BG/Tips/BackBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.ReportPanel));
        }

        [Fact]
        public void ServiceRatingClosesItselfAfterThreeSecondsAndTaskAndOrderPanelsCloseByBackBtn()
        {
            using var run = new GameRun();
            IO.panelManager.OpenPanel(PanelType.ServiceRatingPanel);
            // The panel must still be open at 2.9 s and closed by 3.1 s, which brackets its
            // three-second close.
            run.Do("wait 2.9");
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.ServiceRatingPanel));
            run.Do("wait 0.2");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.ServiceRatingPanel));

            IO.panelManager.OpenPanel(PanelType.TaskPanel);
            run.Do("click TaskPanel/BG/BackBtn");
            IO.panelManager.OpenPanel(PanelType.WaitPanel);
            run.Do("click WaitPanel/BG/BackBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.TaskPanel));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.WaitPanel));
        }

        [Fact]
        public void RankingListsPlayersByGoldWithMedalBackgrounds()
        {
            using var run = new GameRun();
            // Ben and Dan have no stores and keep the 5000 they start with; the test expects that
            // tie listed Ben first. Ann's one store leaves her above Cat, who paid for two.
            GameRun.Ask(run.MakeAccount("ann", "pw", "Ann"), "/createStore?name=A&buildingId=1&layer=1&slot=0&bigType=1");
            run.MakeAccount("ben", "pw", "Ben");
            var cat = run.MakeAccount("cat", "pw", "Cat");
            GameRun.Ask(cat, "/createStore?name=C1&buildingId=1&layer=1&slot=1&bigType=1");
            GameRun.Ask(cat, "/createStore?name=C2&buildingId=1&layer=1&slot=2&bigType=1");
            run.MakeAccount("dan", "pw", "Dan");
            run.LogIn("ann", "pw");
            IO.panelManager.OpenPanel(PanelType.FloorPanel);

            run.Do("click FloorPanel/RankingBtn");

            string list = run.Player.Show("RankingPanel/Scroll View/Viewport/Content");
            string[] rows = list.Split('\n').Where(l => l.Contains("RankBtn")).ToArray();
            // Each RankBtn line ends with "= sprite", so the text after the first '=' is the
            // sprite name. The first three ranks each get their own sprite, and rank four onward
            // share one.
            Assert.Equal(new[] { "第一名底部@2x", "第二名底部@2x", "第三名底部@2x", "第四名及以后底部@2x" }, rows.Select(r => r.Split('=')[1].Trim()));
            Assert.Contains("\"Ben\"", run.Player.Show("RankBtn[1]/Name"));
            Assert.Contains("\"5000\"", run.Player.Show("RankBtn[1]/Amount"));
            Assert.Contains("\"Dan\"", run.Player.Show("RankBtn[2]/Name"));
            Assert.Contains("\"Ann\"", run.Player.Show("RankBtn[3]/Name"));
            Assert.Contains("\"No.4\"", run.Player.Show("RankBtn[4]/Number"));
            Assert.Contains("\"Cat\"", run.Player.Show("RankBtn[4]/Name"));
            run.Do("click RankingPanel/BG/BackBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.RankingPanel));
        }

        [Fact]
        public void UserPanelTabsSwitchPagesAndTheBookListsTheStoresVipGuests()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("ann", "pw", "Ann");
            int id = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
            // unlockCharacter's info carries the new employee's Id, which is used to send that
            // staff member on a special-guest visit. The book is expected to list that guest.
            int staff = (int)GameRun.Ask(http, "/unlockCharacter?storeId=" + id + "&characterType=1")["Id"];
            GameRun.Ask(http, "/goSpecialGuest?storeId=" + id + "&userCharacterId=" + staff + "&uuid=vip-1");
            run.LogIn("ann", "pw");
            IO.panelManager.OpenPanel(PanelType.UserPanel);

            // SetBtn switches to the page holding LogoutBtn and hides Panel1. InformationBtn
            // brings Panel1 back with the name and cash.
            run.Do("click UserPanel/BG/SetBtn");
            Assert.Contains("LogoutBtn", run.Player.Show("UserPanel"));
            Assert.DoesNotContain("Panel1", run.Player.Show("UserPanel"));
            run.Do("click UserPanel/BG/InformationBtn");
            Assert.Contains("\"Ann\"", run.Player.Show("UserPanel/Panel1/Name"));
            Assert.Contains("现金 2500", run.Player.Show("UserPanel/Panel1/Info"));
            run.Do("click UserPanel/BG/BookBtn");

            Assert.Contains("sprite=选中@2x", run.Player.Show("UserPanel/BG/BookBtn"));
            Assert.DoesNotContain("Panel1", run.Player.Show("UserPanel"));
            Assert.Contains("\"收银员1\"", run.Player.Show("Panel3/Scroll View/Viewport/Content/BookBtn/NameText"));
            // Clicking BookBtn a second time must not add entries again: the content holds exactly
            // one BookBtn row.
            run.Do("click UserPanel/BG/BookBtn");
            Assert.Single(run.Player.Show("Panel3/Scroll View/Viewport/Content").Split('\n'), l => l.Trim() == "BookBtn");
        }

        [Fact]
        public void TheGuideStepsFromRentingToTheDecorateButtonAndIsSavedWithTheAccount()
        {
            using var run = new GameRun();
            run.MakeAccount("ann", "pw", "Ann");
            run.LogIn("ann", "pw");
            // An account with no store gets the guide's first dialog as soon as it logs in.
            Assert.Contains("快来租下一间店面", run.Player.Show("GuideDialogPanel/BG/Text"));

            run.Do("tap GuideDialogPanel");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.GuideDialogPanel));
            // Renting slot 2 while the guide runs moves guideId to 1 and opens the next dialog.
            // Two taps later guideId is 2 and no dialog is open.
            run.Do("tap " + StorePath(run, 2));
            run.Do("click CreateStorePanel/CreateBtn");
            Assert.Equal(1, UserData.guideId);
            Assert.Contains("恭喜你开店成功", run.Player.Show("GuideDialogPanel/BG/Text"));
            run.Do("tap GuideDialogPanel");
            Assert.Contains("先去买一个货架吧", run.Player.Show("GuideDialogPanel/BG/Text"));
            run.Do("tap GuideDialogPanel");

            Assert.Equal(2, UserData.guideId);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.GuideDialogPanel));
            // Boot restarts the game as a new process would, keeping the server and the saved
            // data. guideId is read back as 2 before continuing, and continuing does not reopen a
            // dialog.
            run.Boot();
            Assert.Equal(2, UserData.guideId);
            run.Do("click LoginContinuePanel/LoginBtn");
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.MainPanel));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.GuideDialogPanel));

            IO.panelManager.OpenPanel(PanelType.UserPanel);
            run.Do("click BG/SetBtn");
            // After logging out, Ben's new account gets the first dialog again, so Ann's guide
            // progress is not carried over.
            run.Do("click Panel4/LogoutBtn");
            run.MakeAccount("ben", "pw", "Ben");
            run.LogIn("ben", "pw");
            Assert.Contains("快来租下一间店面", run.Player.Show("GuideDialogPanel/BG/Text"));
        }

        [Fact]
        public void GuideSetFiveLeadsToTheUpSignAndLevellingUpTheStoreEndsTheGuide()
        {
            using var run = new GameRun();
            GameRun.Ask(run.MakeAccount("ann", "pw", "Ann"), "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
            run.LogIn("ann", "pw");
            // This tap closes the opening dialog that login shows.
            run.Do("tap GuideDialogPanel");

            UserData.guideId = 7;   // as a sale that reaches level 2 does
            // StartGuide reads guideId 7 and shows the next set's dialog. Tapping it moves guideId
            // to 8 and turns on MainPanel's mask.
            Main.StartGuide();
            run.Do("wait 0.1");
            Assert.Contains("升级店铺的能力", run.Player.Show("GuideDialogPanel/BG/Text"));
            run.Do("tap GuideDialogPanel");
            Assert.Equal(8, UserData.guideId);
            Assert.True(Main.mask.gameObject.activeSelf);
            // UP is a child of the store object. Levelling up through UPStorePanel's UPBtn moves
            // guideId to 9 and hides the mask.
            run.Do("tap " + StorePath(run, 1) + "/UP");
            run.Do("click UPStorePanel/BG/UPBtn");

            Assert.Equal(9, UserData.guideId);
            Assert.False(Main.mask.gameObject.activeSelf);
        }
    }
}
