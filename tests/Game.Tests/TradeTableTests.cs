/*
 * Tests trade tables and shelves between two players: one account sets up a store over HTTP and
 * offers goods, while the other logs into the client to browse, buy, put up or take down through
 * panels. Shop, List and Store build and read server state. OpenTable opens TradeTablePanel on a
 * table exactly as the server returns it. Listed and Stock name the panel's two scroll views, and
 * each test compares fresh server reads with the client's UserData and the printed panel. Every
 * stock item here is a single item type whose stock rows print a buy price of 10.
 */
using System.Linq;
using System.Net.Http;
using Hotfix;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Trade tables and other players' shelves: browse and visit, put up and take down, buy from a table or a shelf.</summary>
    public class TradeTableTests
    {
        /// <summary>Test setup: a store at this slot of floor 1 (or layer) with shelf type 0 in use and n of 商品1-0-1 (item 101) in its stock; its id.</summary>
        internal static int Shop(HttpClient http, int slot, int n, int layer = 0)
        {
            // The shelf is unlocked before it is used, and the item before it is bought; with n of
            // 0 the loop buys nothing, which the buyer stores below rely on.
            int id = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=" + layer + "&slot=" + slot + "&bigType=1");
            GameRun.Ask(http, "/unlockShelf?storeId=" + id + "&unlockIndex=0");
            GameRun.Ask(http, "/useShelf?storeId=" + id + "&index=0&level=1");
            GameRun.Ask(http, "/unlockItem?storeId=" + id + "&unlockIndex=0");
            for (int i = 0; i < n; i++) GameRun.Ask(http, "/buyItem?storeId=" + id + "&mainType=0&level=1");
            return id;
        }

        /// <summary>
        /// Each call fetches a fresh answer, so every assert reads the server state after the last
        /// click, not a cached copy.
        /// </summary>
        static JToken Store(HttpClient http, int id) => GameRun.Ask(http, "/store?id=" + id);

        /// <summary>Test setup: amount of the store's first stock item put on its trade table at price.</summary>
        static void List(HttpClient http, int id, int amount, int price)
        {
            var store = Store(http, id);
            // Lists from the first stock row onto the first trade table; the listed amount leaves
            // the stock, as the later stock counts show.
            GameRun.Ask(http, "/onTradeTable?storeId=" + id + "&userItemId=" + store["UserItems"][0]["Id"] + "&tradeTableId=" + store["TradeTables"][0]["Id"] + "&amount=" + amount + "&price=" + price);
        }

        /// <summary>
        /// What nothing in the game does, made by the program's own call: TradeTablePanel opened on the store's trade table
        /// as /store answers it.
        /// </summary>
        static void OpenTable(GameRun run, HttpClient http, int id)
        {
            // The panel draws its rows after opening, and the short wait lets that happen before a
            // test reads them.
            IO.panelManager.OpenPanel(PanelType.TradeTablePanel).container.GetComponent<TradeTablePanel>().InitPanel(Store(http, id)["TradeTables"][0].ToObject<TradeTable>());
            run.Do("wait 0.1");
        }

        /// <summary>
        /// ScrollView1 holds what is on the table and ScrollView2 holds the store's own stock; both
        /// kinds of row share the TradeTableItemBtn name.
        /// </summary>
        const string Listed = "ScrollView1/Viewport/Content/TradeTableItemBtn", Stock = "ScrollView2/Viewport/Content/TradeTableItemBtn";

        [Fact]
        public void TheTradeTableListShowsWhatIsListedAndItsButtonEntersTheSellersMall()
        {
            using var run = new GameRun();
            var ann = run.MakeAccount("ann", "pw", "Ann");
            // Ann's store sits at slot 3 of layer 1, with 3 of her 5 items listed at 20.
            int annStore = Shop(ann, 3, 5, 1);
            List(ann, annStore, 3, 20);
            Shop(run.MakeAccount("bob", "pw", "Bob"), 1, 2);
            run.LogIn("bob", "pw");

            IO.panelManager.OpenPanel(PanelType.TradeTableListPanel);
            // The list shows one row per listed good, naming the seller's store id and the item,
            // and it is printed once the short wait lets it draw.
            Assert.Contains("TradeTableListBtn/Name  \"店铺id " + annStore + "物品商品1-0-1\"", run.Do("wait 0.1"));
            // The row's Button enters the seller's mall: the list closes, scene 4 loads and
            // UserData.store becomes Ann's store.
            run.Do("click TradeTableListBtn/Button");

            Assert.False(IO.panelManager.IsOpenPanel(PanelType.TradeTableListPanel));
            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
            // GUI names slot 3 and its owner, and the 2F button marks layer 1 as the current
            // floor.
            Assert.Contains("3号<color=green>Ann</color>店铺", run.Player.Show("GUI"));
            Assert.Contains("2FBtn  [button] sprite=当前楼层", run.Player.Show("MainPanel"));
            Assert.Equal(annStore, UserData.store.Id);
            // The mall floor has six Store roots and a start position on the map.
            Assert.Equal(6, EngineLoop.Roots.Count(r => r && r.name == "Store"));
            Assert.NotNull(run.Player.Find("Map/StartPos"));
            // Four seconds of play inside another player's store must not print the message
            // checked below.
            run.Do("wait 4");
            Assert.DoesNotContain("店铺不存在", run.Output.ToString());
        }

        [Fact]
        public void GoodsPutOnTheTradeTableLeaveTheStockAndTakingThemDownBringsThemBack()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 6);
            run.LogIn("bob", "pw");
            OpenTable(run, http, id);
            Assert.Contains("\"进价: 10元\\n剩余: 6件\"", run.Player.Show(Stock));

            // Btn on a stock row opens PutTradeTablePanel; two AmountAddBtn clicks bring the
            // amount to 3 and one PriceAddBtn click brings the price to 16.
            run.Do("click " + Stock + "/Btn");
            run.Do("click AmountAddBtn");
            run.Do("click AmountAddBtn");
            run.Do("click PriceAddBtn");
            run.Do("click PutTradeTablePanel/BG/PutShelfBtn");

            var table = Store(http, id)["TradeTables"][0]["UserItems"][0];
            Assert.Equal(3, (int)table["Amount"]);
            Assert.Equal(16, (int)table["Price"]);
            // 6 in stock minus the 3 listed.
            Assert.Equal(3, (int)Store(http, id)["UserItems"][0]["Amount"]);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.PutTradeTablePanel));
            Assert.Contains("\"售价: 16元\\n剩余: 3件\"", run.Player.Show(Listed));
            Assert.Contains("\"进价: 10元\\n剩余: 3件\"", run.Player.Show(Stock));

            // Btn on a listed row takes the whole row down at once, returning all 3 to stock and
            // removing the row.
            run.Do("click " + Listed + "/Btn");

            Assert.Empty(Store(http, id)["TradeTables"][0]["UserItems"]);
            Assert.Equal(6, (int)Store(http, id)["UserItems"][0]["Amount"]);
            Assert.Null(run.Player.Find(Listed, quiet: true));
            Assert.Contains("\"进价: 10元\\n剩余: 6件\"", run.Player.Show(Stock));
        }

        [Fact]
        public void PuttingTheWholeStockUpRemovesItsStockRowAndTheTableMergesTheSameGoods()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 4);
            List(http, id, 1, 15);
            run.LogIn("bob", "pw");
            OpenTable(run, http, id);

            run.Do("click " + Stock + "/Btn");
            // Five clicks ask for more than the 3 left after the one already listed, so the amount
            // stops at the stock: the table ends with 1 + 3 = 4.
            for (int i = 0; i < 5; i++) run.Do("click AmountAddBtn");
            run.Do("click PutTradeTablePanel/BG/PutShelfBtn");

            Assert.Equal(4, (int)Store(http, id)["TradeTables"][0]["UserItems"][0]["Amount"]);
            // An emptied stock row is removed on the server, from UserData.userItemDict and from
            // ScrollView2.
            Assert.Empty(Store(http, id)["UserItems"]);
            Assert.Empty(UserData.userItemDict);
            // The new 3 join the listed 1 in a single row, still priced at 15.
            Assert.Contains("\"售价: 15元\\n剩余: 4件\"", run.Player.Show(Listed));
            Assert.Null(run.Player.Find(Stock, quiet: true));
        }

        [Fact]
        public void BuyingFromAnotherPlayersTradeTableMovesTheGoodsIntoYourStockAndPaysTheSeller()
        {
            using var run = new GameRun();
            var ann = run.MakeAccount("ann", "pw", "Ann");
            int annStore = Shop(ann, 3, 5);
            List(ann, annStore, 3, 20);
            var bob = run.MakeAccount("bob", "pw", "Bob");
            // Bob's store starts with no stock, so the bought goods become his only stock row.
            int bobStore = Shop(bob, 1, 0);
            run.LogIn("bob", "pw");
            // Each player's gold is read before the purchase so that the transfer can be checked
            // as a difference.
            int annGold = (int)Store(ann, annStore)["User"]["Gold"], bobGold = (int)Store(bob, bobStore)["User"]["Gold"];
            // The panel is opened on Ann's table, read through Ann's account.
            OpenTable(run, ann, annStore);

            // BuyBtn buys the whole row, so 3 at 20 moves 60 gold from Bob to Ann; the wait lets
            // the client refresh its gold and stock.
            run.Do("click " + Listed + "/BuyBtn");
            run.Do("wait 4");

            Assert.Empty(Store(ann, annStore)["TradeTables"][0]["UserItems"]);
            Assert.Equal(3, (int)Store(bob, bobStore)["UserItems"][0]["Amount"]);
            Assert.Equal(3, UserData.userItemDict.Values.Single().Amount);
            Assert.Equal(annGold + 60, (int)Store(ann, annStore)["User"]["Gold"]);
            Assert.Equal(bobGold - 60, (int)Store(bob, bobStore)["User"]["Gold"]);
            Assert.Equal(bobGold - 60, UserData.user.Gold);
            Assert.Contains("\"" + (bobGold - 60) + "\"", run.Player.Show("MainPanel/UP/Gold"));
            Assert.Null(run.Player.Find(Listed, quiet: true));
            Assert.Contains("\"进价: 10元\\n剩余: 3件\"", run.Player.Show(Stock));
        }

        [Fact]
        public void GoodsTakenOffTheTableMeanwhileCannotBeBoughtAndNothingChanges()
        {
            using var run = new GameRun();
            var ann = run.MakeAccount("ann", "pw", "Ann");
            int annStore = Shop(ann, 3, 5);
            List(ann, annStore, 3, 20);
            var bob = run.MakeAccount("bob", "pw", "Bob");
            int bobStore = Shop(bob, 1, 2);
            run.LogIn("bob", "pw");
            OpenTable(run, ann, annStore);
            // The listed row is read first; Ann then takes 1 down, which leaves 2 on the table
            // while the open panel still shows 3.
            var listed = Store(ann, annStore)["TradeTables"][0]["UserItems"][0];
            GameRun.Ask(ann, "/outTradeTable?storeId=" + annStore + "&userItemId=" + listed["Id"] + "&amount=1");
            // The stale click buys nothing, and Bob keeps his 2.
            run.Do("click " + Listed + "/BuyBtn");
            Assert.Equal(2, (int)Store(bob, bobStore)["UserItems"][0]["Amount"]);
            // The second take-down asks for 3 while fewer are left; the click after it must again
            // change nothing, and the panel keeps showing the old row.
            GameRun.Ask(ann, "/outTradeTable?storeId=" + annStore + "&userItemId=" + listed["Id"] + "&amount=3");

            run.Do("click " + Listed + "/BuyBtn");

            Assert.Equal(2, (int)Store(bob, bobStore)["UserItems"][0]["Amount"]);
            Assert.Equal(2, UserData.userItemDict.Values.Single().Amount);
            Assert.Contains("\"售价: 20元\\n剩余: 3件\"", run.Player.Show(Listed));
        }

        [Fact]
        public void FromAnotherPlayersShelfAddBtnBuysIntoTheChosenCarriersBagAndBuyBtnOrdersTheGoodsDelivered()
        {
            using var run = new GameRun();
            var ann = run.MakeAccount("ann", "pw", "Ann");
            int annStore = Shop(ann, 3, 9);
            var store = Store(ann, annStore);
            // Ann puts 3 at 18 on each of her first two containers, so each shelf holds goods
            // worth 54.
            foreach (int c in new[] { 0, 1 })
                GameRun.Ask(ann, "/onSale?storeId=" + annStore + "&userItemId=" + store["UserItems"][0]["Id"] + "&containerId=" + store["Containers"][c]["Id"] + "&amount=3&price=18");
            var bob = run.MakeAccount("bob", "pw", "Bob");
            int bobStore = Shop(bob, 1, 0);
            // Bob unlocks a type 0 character and passes it to /processer; the /viewBag answer
            // below then has a second bag, bags[1].
            var carrier = GameRun.Ask(bob, "/unlockCharacter?storeId=" + bobStore + "&characterType=0");
            GameRun.Ask(bob, "/processer?storeId=" + bobStore + "&userCharacterId=" + carrier["Id"]);
            run.LogIn("bob", "pw");
            int bobGold = UserData.user.Gold;
            // annModel is the client's own copy of the slot 3 store.
            var annModel = IO.storeManager.GetStore(3).data;

            // Opening StoreShelfItemPanel also opens StoreCharacterBagPanel, with one title button
            // per bag.
            IO.panelManager.OpenPanel(PanelType.StoreShelfItemPanel).container.GetComponent<StoreShelfItemPanel>().InitPanel(annModel, annModel.Containers.First());
            run.Do("wait 0.1");
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.StoreCharacterBagPanel));
            // Title 2 picks the second bag, and AddBtn buys the shelf's 3 at 18 into it, which
            // empties container 0 on the server and costs 54.
            run.Do("click StoreCharacterBagTitleBtn[2]");
            run.Do("click StoreShelfItemBtn/AddBtn");

            var bags = GameRun.Ask(bob, "/viewBag?buildingId=1&storeId=-1");
            Assert.Equal(3, (int)bags[1]["UserItems"][0]["Amount"]);
            Assert.Empty(bags[0]["UserItems"]);
            Assert.Empty(Store(ann, annStore)["Containers"][0]["UserItems"]);
            Assert.Equal(3, (int)Store(ann, annStore)["Containers"][1]["UserItems"][0]["Amount"]);
            Assert.Contains("Amount  \"3\"", run.Player.Show("StoreCharacterBagItemBtn"));
            // After BuyBtn both panels close, container 1 on the server is empty and one delivery
            // of 3 for Bob's store exists; with AddBtn that makes 2 × 54 gold.
            run.Do("click StoreShelfItemPanel/BG/BuyBtn");

            Assert.False(IO.panelManager.IsOpenPanel(PanelType.StoreShelfItemPanel));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.StoreCharacterBagPanel));
            Assert.Empty(Store(ann, annStore)["Containers"][1]["UserItems"]);
            var delivery = GameRun.Ask(bob, "/deliveryList").Single();
            Assert.Equal(bobStore, (int)delivery["StoreId"]);
            Assert.Equal(3, (int)delivery["DeliveryItems"][0]["Amount"]);
            Assert.Contains("\"" + (bobGold - 2 * 54) + "\"", run.Player.Show("MainPanel/UP/Gold"));

            // Reopened on the now empty first container, BuyBtn has nothing to order, so the panel
            // stays open and no second delivery is made.
            IO.panelManager.OpenPanel(PanelType.StoreShelfItemPanel).container.GetComponent<StoreShelfItemPanel>().InitPanel(annModel, annModel.Containers.First());
            run.Do("wait 0.1");
            run.Do("click StoreShelfItemPanel/BG/BuyBtn");
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.StoreShelfItemPanel));
            Assert.Single(GameRun.Ask(bob, "/deliveryList"));

            // Ann restocks container 0 with 3 at 18 from the same stock row.
            GameRun.Ask(ann, "/onSale?storeId=" + annStore + "&userItemId=" + store["UserItems"][0]["Id"] + "&containerId=" + store["Containers"][0]["Id"] + "&amount=3&price=18");
            // Title 1 picks the other bag; after four seconds its goods are in Bob's store stock,
            // and this third purchase brings the total spent to 3 × 54.
            run.Do("click StoreCharacterBagTitleBtn[1]");
            run.Do("click StoreShelfItemBtn/AddBtn");
            run.Do("wait 4");
            Assert.Equal(3, (int)Store(bob, bobStore)["UserItems"][0]["Amount"]);
            Assert.Equal(3, UserData.userItemDict.Values.Single().Amount);
            Assert.Equal(bobGold - 3 * 54, (int)Store(bob, bobStore)["User"]["Gold"]);
            Assert.Contains("\"" + (bobGold - 3 * 54) + "\"", run.Player.Show("MainPanel/UP/Gold"));
        }
    }
}
