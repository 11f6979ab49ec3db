/*
 * Exercises the shelf decoration screens end to end. The server is first given an account, a store
 * and any bought shelf styles over HTTP. The game is then logged into and driven by host commands,
 * and the results are checked both in what the game shows and in the store the server returns.
 * Shelf state comes as two comma lists of nine numbers, one per shelf type: UnlockLevel counts the
 * styles bought and UseLevel gives the style in use. Gold follows from a start of 3000: the first
 * style of a type costs 100 and the second 300, as the setup sums show.
 */
using System.Linq;
using System.Net.Http;
using Hotfix;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Decorating your store: buying shelves and switching the shelf style in use (DecoratePanel, UnLockPanel, ReplacePanel).</summary>
    public class DecorateTests
    {
        /// <summary>The Player path of a shelf button: the row of a shelf type (0..8), the style level (1..).</summary>
        static string Shelf(int type, int level) =>
            "DecorateListBtn[" + (type + 1) + "]/Scroll View/Viewport/Content/DecorateItemBtn[" + level + "]";

        /// <summary>Test setup: an account with a store of big type 1 on floor 1, slot 1; the store's id.</summary>
        static int Store(GameRun run, out HttpClient http)
        {
            // The client MakeAccount returns is handed back so the test can query the server as
            // this account.
            http = run.MakeAccount("ann", "pw", "Ann");
            // The createStore reply is the new store's id, cast to int.
            return (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
        }

        /// <summary>
        /// Reads the store back from the server, where UnlockLevel and UseLevel are strings of nine
        /// comma-separated numbers.
        /// </summary>
        static JObject ServerStore(HttpClient http, int id) => (JObject)GameRun.Ask(http, "/store?id=" + id);

        [Fact]
        public void ALockedShelfIsBoughtPutInUseAndShownInTheStore()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http);
            run.LogIn("ann", "pw");
            UserData.guideId = 2;   // the guide's step that points at the decorate button

            run.Do("click Down/DecorateBtn");
            // Bracket numbers in Player paths count from 1, so Shelf(2, 1) names
            // DecorateListBtn[3]/…/DecorateItemBtn[1].
            run.Do("click " + Shelf(2, 1));
            // A locked style opens UnLockPanel with its price, which is 100 for a first style.
            Assert.Contains("解锁 100", run.Player.Show("UnLockPanel"));
            string printed = run.Do("click UnLockPanel/BG/UnLockBtn");

            Assert.Contains("解锁成功", printed);
            // Buying a style also puts it in use at once, so index 2 becomes 1 in both lists.
            Assert.Equal("0,0,1,0,0,0,0,0,0", (string)ServerStore(http, id)["UnlockLevel"]);
            Assert.Equal("0,0,1,0,0,0,0,0,0", (string)ServerStore(http, id)["UseLevel"]);
            // 3000 - 100 = 2900, and the main panel's gold text shows the same figure.
            Assert.Equal(2900, UserData.user.Gold);
            Assert.Contains("\"2900\"", run.Player.Show("MainPanel/UP/Gold"));
            // Store 1's shelf object for type 2 turns active, the guide moves on to step 3, and
            // both panels close.
            Assert.True(IO.storeManager.GetStore(1).Shelf[2].gameObject.activeSelf);
            Assert.Equal(3, UserData.guideId);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.UnLockPanel));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.DecoratePanel));
        }

        [Fact]
        public void AnUnlockedShelfIsSwitchedToButNeverBelowAHigherOneInUse()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http);
            // Two unlocks of type 0 buy styles 1 and 2 for 100 + 300, which leaves 2600 gold.
            GameRun.Ask(http, "/unlockShelf?storeId=" + id + "&unlockIndex=0");
            GameRun.Ask(http, "/unlockShelf?storeId=" + id + "&unlockIndex=0");
            run.LogIn("ann", "pw");
            run.Do("click Down/DecorateBtn");

            string first = run.Do("click " + Shelf(0, 1));
            Assert.Equal("1,0,0,0,0,0,0,0,0", (string)ServerStore(http, id)["UseLevel"]);
            run.Do("wait 2");
            string higher = run.Do("click " + Shelf(0, 2));
            run.Do("wait 2");
            // Going back to style 1 while style 2 is in use is refused. UseLevel stays at 2 both
            // on the server and in UserData.store.
            string lower = run.Do("click " + Shelf(0, 1));

            Assert.Contains("使用成功", first);
            Assert.Contains("使用成功", higher);
            Assert.Contains("已使用更高级架子，无法使用低级架子。", lower);
            Assert.Equal("2,0,0,0,0,0,0,0,0", (string)ServerStore(http, id)["UseLevel"]);
            Assert.Equal("2,0,0,0,0,0,0,0,0", UserData.store.UseLevel);
            Assert.Equal(2600, UserData.user.Gold);   // the two styles bought in setup; switching is free
        }

        [Fact]
        public void UnlockingPastALockedLevelOrWithoutTheGoldIsRefused()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http);
            for (int t = 0; t < 8; t++) GameRun.Ask(http, "/unlockShelf?storeId=" + id + "&unlockIndex=" + t);      // 800
            for (int t = 0; t < 6; t++) GameRun.Ask(http, "/unlockShelf?storeId=" + id + "&unlockIndex=" + t);      // 1800
            GameRun.Ask(http, "/unlockItem?storeId=" + id + "&unlockIndex=0");                                       // 100
            for (int i = 0; i < 5; i++) GameRun.Ask(http, "/buyItem?storeId=" + id + "&mainType=0&level=1");        // 50: stock enough that no bonus gold comes
            // Spent in setup: 800 + 1800 + 100 + 50 = 2750 of 3000, leaving 250. UnlockLevel is
            // then 2 for types 0 to 5, 1 for types 6 and 7, and 0 for type 8.
            run.LogIn("ann", "pw");
            run.Do("click Down/DecorateBtn");

            // Type 8 has no style yet, so asking for style 2 would skip style 1 and is refused.
            // The panel closes after the refusal.
            run.Do("click " + Shelf(8, 2));
            string order = run.Do("click UnLockPanel/BG/UnLockBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.UnLockPanel));
            // Type 6 has style 1, so style 2 is next in order, but it costs 300, more than the 250
            // left.
            run.Do("click " + Shelf(6, 2));
            string poor = run.Do("click UnLockPanel/BG/UnLockBtn");
            // Clicking the panel's Mask closes it without buying.
            run.Do("click UnLockPanel/Mask");

            Assert.Contains("解锁失败,请解锁之前的", order);
            Assert.Contains("金币不够了", poor);
            // Neither refusal spends gold or changes UnlockLevel.
            Assert.Equal(250, UserData.user.Gold);
            Assert.Equal("2,2,2,2,2,2,1,1,0", (string)ServerStore(http, id)["UnlockLevel"]);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.UnLockPanel));
        }

        [Fact]
        public void ReplacePanelOpenedByTheProgramSwitchesToTheStyleItShows()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http);
            // Type 4 gets styles 1 and 2, with style 2 in use, before the game loads.
            GameRun.Ask(http, "/unlockShelf?storeId=" + id + "&unlockIndex=4");
            GameRun.Ask(http, "/unlockShelf?storeId=" + id + "&unlockIndex=4");
            GameRun.Ask(http, "/useShelf?storeId=" + id + "&index=4&level=2");
            run.LogIn("ann", "pw");
            run.Do("click Down/DecorateBtn");

            // The panel's row list is indexed from 0, so type 4 is index 4 here, unlike the
            // 1-based brackets of Player paths.
            var list = IO.panelManager.GetPanelInfo(PanelType.DecoratePanel).container.GetComponent<DecoratePanel>().decorateListBtnList[4];
            // The panel is set up to offer style 1 of type 4 for that row.
            IO.panelManager.OpenPanel(PanelType.ReplacePanel).container.GetComponent<ReplacePanel>().InitPanel(4, 1, list);
            Assert.Contains("货架1-4-1", run.Player.Show("ReplacePanel"));
            string printed = run.Do("click ReplacePanel/BG/ReplaceBtn");

            Assert.Contains("使用成功", printed);
            Assert.Equal("0,0,0,0,1,0,0,0,0", (string)ServerStore(http, id)["UseLevel"]);
            // The in-use marker panel1 moves from style 2's button to style 1's.
            Assert.Contains("panel1", run.Player.Show(Shelf(4, 1)));
            Assert.DoesNotContain("panel1", run.Player.Show(Shelf(4, 2)));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.ReplacePanel));
        }
    }
}
