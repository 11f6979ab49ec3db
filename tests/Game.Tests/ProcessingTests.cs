/*
 * Tests processers, employees sent out to processing centres, and ordering goods from centres.
 * Store makes Bob's account and floor-1 store on the server and, unless asked not to, makes its
 * unlocked employee a processer. OnTheCityMap places the building and a chosen centre where the
 * server reports them. SendTheProcesser dispatches through BuildingPanel and then
 * ProcesserListPanel. The checks compare the game's objects and UserData with the server's state,
 * read back through GameRun.Ask.
 */
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Hotfix;
using Newtonsoft.Json.Linq;
using TencentMap.CoordinateSystem;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Processing: dispatch a processer over the city map, order goods from a processing centre. The map's
    /// building and centre are made as MapPanel would make them out of test mode (the managers' own Create calls);
    /// ProcessingPanel and BuildingPanel have no opener and are opened by the program's own call, IO.panelManager.OpenPanel.
    /// </summary>
    public class ProcessingTests
    {
        /// <summary>Test setup: Bob's store on floor 1 with employee type 0 unlocked and, when asked, made a processer; the store's id.</summary>
        static int Store(GameRun run, out HttpClient http, bool processer = true)
        {
            http = run.MakeAccount("bob", "pw", "Bob");
            int st = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=0&bigType=1");
            int employee = (int)GameRun.Ask(http, "/unlockCharacter?storeId=" + st + "&characterType=0")["Id"];
            // With processer false the employee stays unassigned, so no processer is free for
            // deliveries.
            if (processer) GameRun.Ask(http, "/processer?storeId=" + st + "&userCharacterId=" + employee);
            return st;
        }

        /// <summary>
        /// The map scene (the loader to scene 2, as MainPanel's BackBtn does, without the test-mode MapPanel) with the city's
        /// building and the processing centre of this id where the server puts them, made by the managers' own calls.
        /// </summary>
        static ProcessingModel OnTheCityMap(GameRun run, HttpClient http, int centre)
        {
            run.ToTheEmptyCityMap();
            var building = GameRun.Ask(http, "/viwe?x=39.898193&y=116.586023");
            // Picks the centre by id from the full list. Both objects use the X and Y the server
            // returns rather than fixed coordinates.
            var processing = GameRun.Ask(http, "/processingList").First(p => (int)p["Id"] == centre);
            IO.buildingManager.CreateBuilding(building.ToObject<Building>(), new Coordinate((double)building["X"], (double)building["Y"]));
            IO.processingManager.CreateProcessing(processing.ToObject<Processing>(), new Coordinate((double)processing["X"], (double)processing["Y"]));
            run.Do("wait 0.1");
            return (ProcessingModel)IO.processingManager.GetProcessing(centre);
        }

        /// <summary>
        /// Gold is read from the store owner's record as the server holds it, independently of
        /// UserData.
        /// </summary>
        static int Gold(HttpClient http, int st) => (int)GameRun.Ask(http, "/store?id=" + st)["User"]["Gold"];

        static void SendTheProcesser(GameRun run, ProcessingModel centre)
        {
            run.OpenBuildingPanel(p => p.InitPanel(centre));
            run.Do("click BuildingPanel/BG/SendBtn");
            Assert.Contains("店员1", run.Player.Show("ProcesserListPanel"));
            // The list row's SendBtn must spawn a Processer object and close the list.
            Assert.Contains("+ Processer", run.Do("click ProcesserListBtn/SendBtn"));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.ProcesserListPanel));
        }

        [Fact]
        public void DispatchingAProcesserToALockedCentreExploresIt()
        {
            using var run = new GameRun();
            Store(run, out var http);
            run.LogIn("bob", "pw");
            // Centre 2 starts locked and carries an explore marker.
            var centre = OnTheCityMap(run, http, 2);
            Assert.NotNull(run.Player.Find("Processing/explore", true));

            SendTheProcesser(run, centre);
            Assert.Null(run.Player.Find("Building/explore", true));
            // Within 30 s the processer arrives and the explore marker goes. The centre is
            // unlocked both in the game and in the second entry of the server's list, and the
            // processer's state is fly.
            Assert.Contains("- Processing/explore", run.Do("wait 30"));
            Assert.True(centre.data.UnLock);
            Assert.True((bool)GameRun.Ask(http, "/processingList")[1]["UnLock"]);
            var processer = IO.playercharacterManager.processercharacters.Values.Single();
            Assert.True(processer.barrive);
            Assert.Equal(CharacterState.fly, processer.userdata.State);

            // home again: the centre left locks, and the next visit explores it anew
            run.Do("click FollowBuildingPanel/BG/DispatchBtn");
            // Sending the processer home locks the centre on the server at once. After it returns,
            // a new dispatch explores the centre again.
            run.Do("click ProcesserListBtn/SendBtn");
            Assert.False((bool)GameRun.Ask(http, "/processingList")[1]["UnLock"]);
            run.Do("wait 30");
            run.OpenBuildingPanel(p => p.InitPanel(centre));
            run.Do("click BuildingPanel/BG/SendBtn");
            run.Do("click ProcesserListBtn/SendBtn");
            Assert.Contains("- Processing/explore", run.Do("wait 30"));
        }

        [Fact]
        public void AProcesserSentToAnOpenCentreStaysThereWithoutExploring()
        {
            using var run = new GameRun();
            Store(run, out var http);
            run.LogIn("bob", "pw");
            var centre = OnTheCityMap(run, http, 1);

            SendTheProcesser(run, centre);
            // At an already open centre the processer ends in the processing state, and that
            // notice text is printed exactly once. The server records SubType 1 with target type 2
            // and id 1.
            run.Do("wait 30");
            var processer = IO.playercharacterManager.processercharacters.Values.Single();
            Assert.True(processer.barrive);
            Assert.Equal(CharacterState.加工, processer.userdata.State);
            Assert.Single(Regex.Matches(run.Output.ToString(), "没有配送任务"));
            var server = GameRun.Ask(http, "/processerList").Single();
            Assert.Equal(1, (int)server["SubType"]);
            Assert.Equal(2, (int)server["ToType"]);
            Assert.Equal(1, (int)server["ToId"]);
        }

        [Fact]
        public void OrderingGoodsAtACentreSendsAProcesserCarryingThemToTheStore()
        {
            using var run = new GameRun();
            int st = Store(run, out var http);
            run.LogIn("bob", "pw");
            var centre = OnTheCityMap(run, http, 1);
            run.OpenBuildingPanel(p => p.InitPanel(centre));
            run.Do("click BuildingPanel/BG/BuyBtn");
            run.Do("click ProcessingStoreListBtn/Button");
            run.Do("click ProcessingGoodsBtn[1]/AddBtn");
            run.Do("click ProcessingGoodsBtn[1]/AddBtn");
            Assert.Contains("购物车2件物品", run.Do("click ProcessingGoodsBtn[3]/AddBtn"));

            // Buying spawns a processer, closes both panels and takes gold from 2500 to 2470. So
            // the three goods cost 30, charged both on the server and in UserData.
            Assert.Contains("+ Processer", run.Do("click ProcessingGoodsPanel/BuyBtn"));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.ProcessingGoodsPanel));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.BuildingPanel));
            Assert.Equal(2470, Gold(http, st));
            Assert.Equal(2470, UserData.user.Gold);
            run.Do("wait 30");
            // After 30 s the carrier bag (Type false) at building 1 is Ok and holds the ordered
            // goods: two of item 101 and one of item 121.
            var carrier = GameRun.Ask(http, "/viewBag?buildingId=1").Single(b => !(bool)b["Type"]);
            Assert.True((bool)carrier["Ok"]);
            Assert.Equal("101x2 121x1", string.Join(" ", carrier["UserItems"].Select(u => u["Item"]["Id"] + "x" + u["Amount"])));
        }

        [Fact]
        public void TheCentresListOrdersForTheStoreYouAreIn()
        {
            using var run = new GameRun();
            int st = Store(run, out var http);
            run.LogIn("bob", "pw");
            // ProcessingPanel opened directly lists the centres, and selecting the first one
            // orders for the store the player is in.
            IO.panelManager.OpenPanel(PanelType.ProcessingPanel);
            run.Do("wait 0.1");
            Assert.Contains("加工中心2", run.Player.Show("ProcessingPanel"));

            run.Do("click ProcessingBtn[1]/SelectBtn");
            run.Do("click ProcessingGoodsBtn[4]/AddBtn");
            Assert.Contains("+ Processer", run.Do("click ProcessingGoodsPanel/BuyBtn"));
            // One item costs 10, taking gold from 2500 to 2490, and MainPanel shows the same
            // figure. After 4 s gold is still 2490. The carrier targets type 1 with id 1, unlike
            // the type 2 target of a processer at a centre.
            Assert.Equal(2490, Gold(http, st));
            Assert.Contains("\"2490\"", run.Player.Show("MainPanel/UP/Gold"));
            run.Do("wait 4");
            Assert.Equal(2490, Gold(http, st));
            var carrier = GameRun.Ask(http, "/processerList").Single();
            Assert.Equal("1 1", carrier["ToType"] + " " + carrier["ToId"]);
        }

        [Fact]
        public void AnEmptyCartIsRefusedAndAnOrderWithoutAFreeProcesserWaits()
        {
            using var run = new GameRun();
            int st = Store(run, out var http, processer: false);
            run.LogIn("bob", "pw");
            IO.panelManager.OpenPanel(PanelType.ProcessingPanel);
            run.Do("wait 0.1");
            run.Do("click ProcessingBtn[1]/SelectBtn");
            // An empty cart is refused: the panel stays open and gold is unchanged at 2500.
            run.Do("click ProcessingGoodsPanel/BuyBtn");
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.ProcessingGoodsPanel));
            Assert.Equal(2500, Gold(http, st));

            run.Do("click ProcessingGoodsBtn[1]/AddBtn");
            // With one item and no processer, the panel closes and no processer appears. A
            // delivery waits on the server in State 0, and the 10 gold is already charged.
            run.Do("click ProcessingGoodsPanel/BuyBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.ProcessingGoodsPanel));
            Assert.Empty(IO.playercharacterManager.processercharacters);
            Assert.Equal(0, (int)((JArray)GameRun.Ask(http, "/deliveryList")).Single()["State"]);
            Assert.Equal(2490, Gold(http, st));
        }
    }
}
