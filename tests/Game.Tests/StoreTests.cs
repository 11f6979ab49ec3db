/*
 * Drives the game client through a GameRun against a test server, covering renting a store slot,
 * levelling a store up, the list of your stores and its profit report. Each test makes accounts
 * over HTTP and sets up server state with GameRun.Ask before logging in. It then taps or clicks UI
 * paths with run.Do and checks the server's answers, the client's UserData and managers, and the
 * printed panels. StorePath turns a floor slot into a scene path, and ServerStore turns a store id
 * into its server record. The gold figures imply a new account starts with 5000: one 2000 rent
 * leaves 3000, and two leave 1000.
 */
using System.Linq;
using System.Net.Http;
using Hotfix;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Your store: renting a slot, levelling it up, the list of your stores and its profit report.</summary>
    public class StoreTests
    {
        /// <summary>The Player path of the store model on a floor slot (same-named siblings are Store[1]..Store[6]).</summary>
        static string StorePath(GameRun run, int slot)
        {
            // The slot's StoreModel is matched by reference against each numbered Store sibling,
            // because a sibling's index need not equal the slot number. First throws
            // InvalidOperationException if none of Store[1] to Store[12] carries that model.
            var model = IO.storeManager.GetStore(slot);
            return Enumerable.Range(1, 12).Select(n => "Store[" + n + "]")
                .First(path => run.Player.Find(path, quiet: true)?.GetComponent<StoreModel>() == model);
        }

        /// <summary>
        /// Reads the account's store list and picks the entry by Id; First throws when the id is
        /// absent, so a missing store fails the test at this call.
        /// </summary>
        static JObject ServerStore(HttpClient http, int id) =>
            (JObject)((JArray)GameRun.Ask(http, "/BuyedStores")).First(s => (int)s["Id"] == id);

        [Fact]
        public void RentingAnEmptySlotMakesItYoursForTwoThousandGold()
        {
            using var run = new GameRun();
            // The returned HttpClient makes server calls as this account, alongside the client
            // that LogIn starts as the same player.
            var http = run.MakeAccount("ann", "pw", "Ann");
            run.LogIn("ann", "pw");

            // Tapping a free slot opens CreateStorePanel, and Toggle3 picks the type that the
            // server then records as BigType 3.
            run.Do("tap " + StorePath(run, 2));
            run.Do("click CreateStorePanel/Toggle/Toggle3");
            string printed = run.Do("click CreateStorePanel/CreateBtn");

            // Single fails the test if the rent made no store or more than one.
            var store = (JObject)((JArray)GameRun.Ask(http, "/BuyedStores")).Single();
            Assert.Equal(2, (int)store["Slot"]);
            Assert.Equal(3, (int)store["BigType"]);
            // 5000 starting gold minus the 2000 rent.
            Assert.Equal(3000, UserData.user.Gold);
            Assert.Equal((int)store["Id"], UserData.store.Id);
            Assert.Equal("Ann", IO.storeManager.GetStore(2).data.User.Nick);
            // The client also builds a shelf container for the first container id that the new
            // store brings into UserData.
            Assert.NotNull(IO.shelfcontainerManager.GetShelfContainer(UserData.containers.Keys.First()));
            Assert.Contains("开店成功", printed);
            // Show prints the node with its text, so the Gold label itself must read the new
            // amount, not only UserData.
            Assert.Contains("\"3000\"", run.Player.Show("MainPanel/UP/Gold"));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.CreateStorePanel));
        }

        [Fact]
        public void RentingATakenSlotOrWithoutTheGoldIsRefusedWithTheServersReason()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("ann", "pw", "Ann");
            // Two rents over HTTP bring Ann from 5000 down to 1000 gold, too little for a third
            // rent, which is what the second attempt below relies on.
            GameRun.Ask(http, "/createStore?name=A&buildingId=1&layer=1&slot=0&bigType=1");
            GameRun.Ask(http, "/createStore?name=B&buildingId=1&layer=1&slot=1&bigType=1");
            var other = run.MakeAccount("ben", "pw", "Ben");
            run.LogIn("ann", "pw");

            // The panel opens while slot 4 is still free, and Ben rents the slot on the server
            // before Ann clicks, so only the server can refuse, and its reason must reach the
            // printed output.
            run.Do("tap " + StorePath(run, 4));
            GameRun.Ask(other, "/createStore?name=Ben&buildingId=1&layer=0&slot=4&bigType=2");
            string taken = run.Do("click CreateStorePanel/CreateBtn");
            // The refusal shows a TipsWindow that has to be dismissed before the next tap reaches
            // the floor.
            run.Do("click TipsWindow/OkBtn");
            run.Do("tap " + StorePath(run, 5));
            string poor = run.Do("click CreateStorePanel/CreateBtn");

            Assert.Contains("该位置已有店铺", taken);
            Assert.Contains("金币不足", poor);
            // Neither refusal costs gold or adds a store, and the panel closes in both cases.
            Assert.Equal(1000, UserData.user.Gold);
            Assert.Equal(2, ((JArray)GameRun.Ask(http, "/BuyedStores")).Count);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.CreateStorePanel));
        }

        [Fact]
        public void TheUpSignOfYourStoreLevelsItUpForItsCost()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("ann", "pw", "Ann");
            run.LogIn("ann", "pw");
            run.Do("tap " + StorePath(run, 1));
            run.Do("click CreateStorePanel/CreateBtn");

            // The UP child of the slot's store opens UPStorePanel, which shows the next level's
            // cost: 200 to reach level 2, then 300 to reach level 3.
            run.Do("tap " + StorePath(run, 1) + "/UP");
            Assert.Contains("升级 200", run.Player.Show("UPStorePanel"));
            string printed = run.Do("click UPStorePanel/BG/UPBtn");
            run.Do("tap " + StorePath(run, 1) + "/UP");
            Assert.Contains("升级 300", run.Player.Show("UPStorePanel"));
            run.Do("click UPStorePanel/BG/UPBtn");

            // The server and the client's UserData.store must both agree on level 3.
            Assert.Equal(3, (int)ServerStore(http, UserData.store.Id)["Level"]);
            Assert.Equal(3, UserData.store.Level);
            // 3000 left after renting, minus 200 and then 300, gives 2500.
            Assert.Equal(2500, UserData.user.Gold);
            // Reaching level 2 also unlocks a new customer type, so that message appears in the
            // first click's output.
            Assert.Contains("恭喜解锁新顾客上班族", printed);
            Assert.Contains("升级成功", printed);
            Assert.Contains("Lv. 3", run.Player.Show("GUI"));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.UPStorePanel));
        }

        [Fact]
        public void AnotherPlayersUpSignOpensNothingAndALevelUpWithoutTheGoldIsRefused()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("ann", "pw", "Ann");
            // Two rents at 2000 each leave 1000 gold before the level-ups below.
            int id = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
            GameRun.Ask(http, "/createStore?name=Far&buildingId=1&layer=1&slot=1&bigType=1");
            foreach (int _ in new[] { 1, 2, 3 }) GameRun.Ask(http, "/storeLevelUp?storeId=" + id);   // 200 + 300 + 400: 100 gold left
            GameRun.Ask(run.MakeAccount("ben", "pw", "Ben"), "/createStore?name=Ben&buildingId=1&layer=0&slot=3&bigType=1");
            run.LogIn("ann", "pw");

            // Ben's store at slot 3 has an UP sign too, but tapping it opens no panel for Ann.
            run.Do("tap " + StorePath(run, 3) + "/UP");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.UPStorePanel));
            run.Do("tap " + StorePath(run, 1) + "/UP");
            string refused = run.Do("click UPStorePanel/BG/UPBtn");

            // The next step, from level 4 to 5, costs 500, which is more than the 100 left, so
            // level and gold stay as they were.
            Assert.Contains("金币不足，升级需要500金币", refused);
            Assert.Equal(4, (int)ServerStore(http, id)["Level"]);
            Assert.Equal(4, UserData.store.Level);
            Assert.Equal(100, UserData.user.Gold);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.UPStorePanel));
        }

        [Fact]
        public void StoreLevelUpPanelOpenedByTheProgramLevelsUpTheCurrentStoreAndRedrawsIt()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("ann", "pw", "Ann");
            int id = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
            run.LogIn("ann", "pw");

            // The panel is opened directly rather than through a tap, and it levels the store in
            // IO.storeManager.curmodel, which the asserts show is the slot 1 model after login.
            IO.panelManager.OpenPanel(PanelType.StoreLevelUPPanel);
            run.Do("click StoreLevelUPPanel/BG/UPBtn");

            Assert.Equal(2, (int)ServerStore(http, id)["Level"]);
            // The slot's model shows level 2, and curmodel is that same object, so the redraw
            // reached the store on the floor.
            Assert.Equal(2, IO.storeManager.GetStore(1).data.Level);
            Assert.Same(IO.storeManager.curmodel, IO.storeManager.GetStore(1));
            // 3000 left after renting, minus 200 for level 2.
            Assert.Equal(2800, UserData.user.Gold);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.StoreLevelUPPanel));
        }

        [Fact]
        public void TheStoreListShowsYourStoresAndCloseBtnClosesOneAndFreesItsSlot()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("ann", "pw", "Ann");
            int near = (int)GameRun.Ask(http, "/createStore?name=Near&buildingId=1&layer=0&slot=1&bigType=1");
            GameRun.Ask(http, "/createStore?name=Far&buildingId=1&layer=1&slot=3&bigType=2");
            run.LogIn("ann", "pw");
            IO.panelManager.OpenPanel(PanelType.FloorPanel);

            // ShopListBtn opens StoreListPanel with one StoreListBtn per store, whose Name line
            // holds the store name and its layer.
            string list = run.Do("click FloorPanel/ShopListBtn");
            Assert.Contains("StoreListBtn[1]/Name  \"Near\\n层0\"", list);
            Assert.Contains("StoreListBtn[2]/Name  \"Far\\n层1\"", list);
            Assert.Contains("StoreListBtn[2]/State  \"正常营业\"", list);
            // CloseBtn closes the store on the server, where it is recorded as State 1, and clears
            // the slot's owner on the client.
            run.Do("click StoreListBtn[1]/CloseBtn");

            Assert.Equal(1, (int)ServerStore(http, near)["State"]);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.StoreListPanel));
            Assert.Null(IO.storeManager.GetStore(1).data.User);
            run.Do("click FloorPanel/ShopListBtn");
            // A closed store stays in the list with its new state, but its row loses the CloseBtn.
            Assert.Contains("\"已停业\"", run.Player.Show("StoreListBtn[1]"));
            Assert.DoesNotContain("CloseBtn", run.Player.Show("StoreListBtn[1]"));
            // The freed slot can be rented again, so tapping it opens CreateStorePanel.
            run.Do("tap " + StorePath(run, 1));
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.CreateStorePanel));
            // Even after four seconds of play, the closed store must not produce the message
            // checked below.
            run.Do("wait 4");
            Assert.DoesNotContain("店铺不存在", run.Output.ToString());
        }

        [Fact]
        public void EnteringAListedStoreFromTheFloorPanelLoadsItAndOpensTheMallOnIt()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("ann", "pw", "Ann");
            GameRun.Ask(http, "/createStore?name=Near&buildingId=1&layer=0&slot=1&bigType=1");
            int far = (int)GameRun.Ask(http, "/createStore?name=Far&buildingId=1&layer=1&slot=3&bigType=2");
            run.LogIn("ann", "pw");
            // To the map and the building's FloorPanel, as MainPanel's BackBtn and BuildingPanel's EnterBtn do.
            run.ToTheEmptyCityMap();
            // Builds the building from the server's /viwe answer at these coordinates, so that
            // BuildingPanel has building 1 to open.
            IO.buildingManager.CreateBuilding(GameRun.Ask(http, "/viwe?x=39.898193&y=116.586023").ToObject<Building>(), new TencentMap.CoordinateSystem.Coordinate(39.898193, 116.586023));
            run.OpenBuildingPanel(p => p.InitPanel((BuildingModel)IO.buildingManager.GetBuilding(1)));
            // EnterBtn opens FloorPanel for that building, and the list then opens from it as in
            // the previous test.
            run.Do("click BuildingPanel/BG/EnterBtn");
            run.Do("click FloorPanel/ShopListBtn");

            // Picking the second row, the layer 1 store, loads it as UserData.store and switches
            // to scene 4.
            run.Do("click Content/StoreListBtn[2]");

            Assert.Equal(far, UserData.store.Id);
            Assert.Equal(4, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("Ann", IO.storeManager.GetStore(3).data.User.Nick);
            // Layer 1 shows up as the 2F button marked as the current floor, and the Down bar
            // offers DecorateBtn.
            Assert.Contains("2FBtn  [button] sprite=当前楼层", run.Player.Show("MainPanel"));
            Assert.Contains("DecorateBtn", run.Player.Show("MainPanel/Down"));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.StoreListPanel));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.FloorPanel));
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void TheReportButtonShowsTheStoresProfitAndItsTabsSwitchPages()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("ann", "pw", "Ann");
            int id = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
            // One item type is unlocked and three are bought; dropping the stock to 1 and syncing
            // it makes the server count two sales.
            GameRun.Ask(http, "/unlockItem?storeId=" + id + "&unlockIndex=0");
            foreach (int _ in new[] { 1, 2, 3 }) GameRun.Ask(http, "/buyItem?storeId=" + id + "&mainType=0&level=1");
            var bag = (JArray)JObject.Parse(GameRun.Ask(http, "/store?id=" + id).ToString())["UserItems"];
            bag[0]["Amount"] = 1;   // two of the three sold
            GameRun.Ask(http, "/storeSync?storeId=" + id + "&userItems=" + System.Uri.EscapeDataString(bag.ToString()));
            GameRun.Ask(http, "/createStore?name=Far&buildingId=1&layer=1&slot=3&bigType=1");
            run.LogIn("ann", "pw");
            IO.panelManager.OpenPanel(PanelType.FloorPanel);
            run.Do("click FloorPanel/ShopListBtn");

            run.Do("click StoreListBtn[1]/ReportBtn");

            // Figures the test doesn't fix are read from the server's /profit answer, so only the
            // panel's rendering of them is checked.
            var profit = GameRun.Ask(http, "/profit?storeId=" + id);
            string panel = run.Player.Show("StatisticsPanel/Panel1");
            Assert.Equal(2, (int)profit["TotalBuyTimes"]);
            Assert.Contains("\"总交易额30\"", panel);
            Assert.Contains("\"总成交次数2\"", panel);
            Assert.Contains("\"利润率" + (int)profit["ProfitRate"] + " 亏损ing\"", panel);
            Assert.Contains("\"总顾客数" + (int)profit["TotalGuest"] + "\"", panel);
            Assert.Contains("\"总有效顾客数2\"", panel);
            // Lost customers are shown as the total minus the two who bought.
            Assert.Contains("\"总流失顾客数" + ((int)profit["TotalGuest"] - 2) + "\"", panel);
            Assert.Contains("\"金币" + UserData.user.Gold + "\"", panel);
            // RentBtn switches the panel to Panel3 and hides Panel1.
            run.Do("click StatisticsPanel/RentBtn");
            Assert.Contains("Panel3", run.Player.Show("StatisticsPanel"));
            Assert.DoesNotContain("Panel1", run.Player.Show("StatisticsPanel"));
            run.Do("click StatisticsPanel/BG/BackBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.StatisticsPanel));
            // The second store had no sales, so its report must show zeros, which proves the panel
            // reloads for each row's button rather than keeping the first store's figures.
            run.Do("click StoreListBtn[2]/ReportBtn");
            Assert.Contains("\"总交易额0\"", run.Player.Show("StatisticsPanel/Panel1"));
            Assert.Contains("\"总顾客数0\"", run.Player.Show("StatisticsPanel/Panel1"));
        }
    }
}
