/*
 * Drives the wholesale shop, slow-goods, delivery-list and arrival panels of the running client
 * with clicks and waits. It checks client state in UserData and the server's answers through
 * GameRun.Ask. Each test builds its account, store and deliveries on the server first, logs in,
 * and only then opens panels. Store and Delivery prepare server state, Deliveries reads it back,
 * and Open lets a new panel build before it is clicked. The prices seen here come to 10 gold per
 * unit, with a per-item quota of 500 added in steps of 100.
 */
using System;
using System.Linq;
using System.Net.Http;
using Hotfix;
using Newtonsoft.Json.Linq;
using TencentMap.CoordinateSystem;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The wholesale shop, slow goods and deliveries. ShopPanel, SlowGoodsPanel, ArrivalTimePanel and DeliveryListPanel have
    /// no opener in the code: they are opened here by the program's own call, IO.panelManager.OpenPanel.
    /// </summary>
    public class ShopTests
    {
        /// <summary>Test setup: an account with a store of big type 1 on floor 1, slot 1, and this much gold; the store's id.</summary>
        static int Store(GameRun run, out HttpClient http, int gold = 3000)
        {
            // The returned HttpClient is the one every later server call for this account goes
            // through.
            http = run.MakeAccount("ann", "pw", "Ann");
            // layer=0 is the floor the summary calls floor 1; the whole answer is the new store's
            // id, cast straight to int.
            int id = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
            // Gold is set after creation so each test starts from a known amount, 3000 unless
            // given.
            GameRun.Ask(http, "/storeSync?storeId=" + id + "&gold=" + gold);
            return id;
        }

        /// <summary>Test setup: a delivery from the mall's wholesale shop, bought on the server; its id.</summary>
        static int Delivery(HttpClient http, int store, string items) =>
            (int)GameRun.Ask(http, "/buy?storeId=" + store + "&shopBuildingId=1&deliveryItems=" + Uri.EscapeDataString(items));

        /// <summary>
        /// Returns the deliveries in the order the server lists them; tests index into it to tell
        /// one delivery from the next.
        /// </summary>
        static JArray Deliveries(HttpClient http) => (JArray)GameRun.Ask(http, "/deliveryList");

        /// <summary>
        /// Opens a panel through the program's own call, then runs 0.1 game seconds so its buttons
        /// exist before any click.
        /// </summary>
        static void Open(GameRun run, PanelType panel)
        {
            IO.panelManager.OpenPanel(panel);
            run.Do("wait 0.1");
        }

        [Fact]
        public void BuyingFromTheWholesaleShopTakesGoldAndQuotaAndMakesADelivery()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http, 10000);
            // Server-side setup before login; the expected gold below takes off 110 beyond what
            // the shop buys cost.
            GameRun.Ask(http, "/unlockItem?storeId=" + id + "&unlockIndex=0");
            GameRun.Ask(http, "/buyItem?storeId=" + id + "&mainType=0&level=1");
            run.LogIn("ann", "pw");
            Open(run, PanelType.ShopPanel);

            // Switches to the second category, whose goods have the ids 201 and 211 checked below.
            run.Do("click ShopTypeBtn[2]");
            Assert.Contains("商品2-0-1", run.Player.Show("ShopItemBtn[1]"));
            // Each AddBtn adds 100 units: one click on the first item and two on the second give
            // 201x100 and 211x200.
            run.Do("click ShopItemBtn[1]/AddBtn");
            run.Do("click ShopItemBtn[2]/AddBtn");
            run.Do("click ShopItemBtn[2]/AddBtn");
            run.Do("click Panel1/BuyBtn");

            // 300 units at 10 gold cost 3000: 10000 - 110 - 3000 = 6890.
            Assert.Equal(10000 - 110 - 3000, UserData.user.Gold);
            // Quota is 500 per item: 500 - 100 = 400 for 201 and 500 - 200 = 300 for 211.
            Assert.Equal(400, UserData.storerules[201].ResidueBuy);
            Assert.Equal(300, UserData.storerules[211].ResidueBuy);
            // Single proves the buy made exactly one delivery; 0 is the State of a just-bought
            // delivery.
            var delivery = (JObject)Deliveries(http).Single();
            Assert.Equal(0, (int)delivery["State"]);
            Assert.Equal("201x100 211x200", string.Join(" ", delivery["DeliveryItems"].Select(d => d["Id"] + "x" + d["Amount"])));
            // The server's quota for 211 matches the client's 300, so the buy was recorded on both
            // sides.
            var rules = GameRun.Ask(http, "/shop?storeId=" + id + "&itemType=2")["StoreRules"];
            Assert.Equal(300, (int)rules["211"]["ResidueBuy"]);
            // A second buy of 201x100 costs 1000 more, 4000 in all, and becomes the second entry
            // in the list.
            run.Do("click ShopItemBtn[1]/AddBtn");
            run.Do("click Panel1/BuyBtn");
            Assert.Equal(10000 - 110 - 4000, UserData.user.Gold);
            Assert.Equal("201x100", string.Join(" ", Deliveries(http)[1]["DeliveryItems"].Select(d => d["Id"] + "x" + d["Amount"])));

            // The refresh shows the first category again and restores the server quota of 211 to
            // the full 500.
            run.Do("click Panel1/RefreshCharacterShopBtn");
            Assert.Contains("商品1-0-1", run.Player.Show("ShopItemBtn[1]"));
            Assert.Equal(500, (int)GameRun.Ask(http, "/shop?storeId=" + id + "&itemType=2")["StoreRules"]["211"]["ResidueBuy"]);
            run.Do("click BG/GoodsBtn");
            Assert.Contains("商品1-0-1\\n拥有：1", run.Player.Show("Panel2/ScrollView2"));
            run.Do("click TypeBtn[1]");
            Assert.Contains("商品1-0-1\\n拥有：1", run.Player.Show("Panel2/ScrollView2"));
            // Back closes the shop panel itself, not only the goods view.
            run.Do("click BG/BackBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.ShopPanel));
        }

        [Fact]
        public void ABuyOverTheQuotaOrShortOfGoldIsRefusedAndChangesNothing()
        {
            using var run = new GameRun();
            // 7000 gold covers the first attempt's 6000 but not the second's 8000, so each attempt
            // fails for one reason only.
            int id = Store(run, out HttpClient http, 7000);
            run.LogIn("ann", "pw");
            Open(run, PanelType.ShopPanel);

            for (int i = 0; i < 6; i++) run.Do("click ShopItemBtn[1]/AddBtn");   // 600 of a quota of 500, 6000 gold
            run.Do("click Panel1/BuyBtn");
            Assert.Empty(Deliveries(http));
            run.Do("click BG/BackBtn");
            // Reopening starts the second attempt, which adds one step to each of the first eight
            // items.
            Open(run, PanelType.ShopPanel);
            for (int i = 1; i <= 8; i++) run.Do("click ShopItemBtn[" + i + "]/AddBtn");   // 8000 gold
            run.Do("click Panel1/BuyBtn");

            Assert.Empty(Deliveries(http));
            // Neither refusal changed gold or quota on the client or on the server.
            Assert.Equal(7000, UserData.user.Gold);
            Assert.Equal(500, UserData.storerules[101].ResidueBuy);
            Assert.Equal(500, (int)GameRun.Ask(http, "/shop?storeId=" + id)["StoreRules"]["101"]["ResidueBuy"]);
        }

        [Fact]
        public void SlowGoodsPanelNamesTheCategoryMostOfYourStockIsIn()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http);
            GameRun.Ask(http, "/unlockItem?storeId=" + id + "&unlockIndex=0");
            // Three /buyItem calls and the fetched delivery of 201x20 make up the stock the panel
            // reads.
            for (int i = 0; i < 3; i++) GameRun.Ask(http, "/buyItem?storeId=" + id + "&mainType=0&level=1");
            GameRun.Ask(http, "/getDelivery?deliveryId=" + Delivery(http, id, "[{\"Id\":201,\"Amount\":20}]"));
            run.LogIn("ann", "pw");

            Open(run, PanelType.SlowGoodsPanel);
            // The Info text must name one category as the slow-selling one.
            Assert.Contains("滞销类型\\n儿童", run.Player.Show("SlowGoodsPanel/Info"));
            run.Do("click SlowGoodsPanel/BG/BackBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.SlowGoodsPanel));
        }

        [Fact]
        public void AProcesserIsCalledHomeAndSentToFetchAWaitingDeliveryToTheStore()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http);
            // Unlocking type 0 returns the new employee; its Id becomes the processer.
            int uc = (int)GameRun.Ask(http, "/unlockCharacter?storeId=" + id + "&characterType=0")["Id"];
            GameRun.Ask(http, "/processer?storeId=" + id + "&userCharacterId=" + uc);
            Delivery(http, id, "[{\"Id\":101,\"Amount\":20},{\"Id\":111,\"Amount\":30}]");
            run.LogIn("ann", "pw");
            // After login the processer's data is the first entry of userCharacterDict.
            var data = UserData.userCharacterDict[0];
            // Spawns the processer at its stored From and To coordinates so there is a character
            // to send.
            IO.playercharacterManager.CreateProcesserCharacter(data, new Coordinate(data.FromX, data.FromY), new Coordinate(data.ToX, data.ToY));
            // Opens the list and hands it the processer's data in one chain; the 0.5-second wait
            // lets it build its rows.
            IO.panelManager.OpenPanel(PanelType.DeliveryListPanel).container.GetComponent<DeliveryListPanel>().InitPanel(data);
            run.Do("wait 0.5");

            Assert.Contains("DeliverBtn  [button]", run.Player.Show("DeliveryListPanel"));
            run.Do("click DeliveryListBtn/DeliverBtn");   // the shop is in the store's own mall: there and back at once

            // Sending closes the list, and the fetched delivery leaves the server's list.
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.DeliveryListPanel));
            Assert.Empty(Deliveries(http));
            // Both goods reach the store's bag for building 1 at their full amounts.
            Assert.Equal("商品1-0-1 20, 商品1-1-1 30", string.Join(", ",
                ((JArray)GameRun.Ask(http, "/viewBag?storeId=" + id + "&buildingId=1"))
                    .SelectMany(c => c["UserItems"]).Select(i => i["Item"]["Name"] + " " + i["Amount"])));
        }

        [Fact]
        public void ADeliveryHistoryRowOpensItsGoodsAndTheyGoIntoTheCart()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http);
            Delivery(http, id, "[{\"Id\":101,\"Amount\":20},{\"Id\":111,\"Amount\":30}]");
            run.LogIn("ann", "pw");
            Open(run, PanelType.ArrivalTimePanel);
            // Takes the data from the first ArrivalTimeBtn the arrival panel built, so the history
            // row gets the object the client loaded.
            var delivery = IO.panelManager.GetPanelInfo(PanelType.ArrivalTimePanel).container.GetComponentInChildren<ArrivalTimeBtn>().data;
            // Loads a DeliveryHistoryBtn under the GUI root and initialises it by hand with that
            // delivery.
            GameUtil.AddComponent<DeliveryHistoryBtn>(Model.IO.assetManager.LoadGameObject("DeliveryHistoryBtn", false, Model.IO.gui.transform)).InitBtn(delivery);

            // Clicking the row opens CommodityPanel with one CommodityBtn per good, in delivery
            // order.
            string opened = run.Do("click GUI/DeliveryHistoryBtn");
            run.Do("click CommodityBtn[1]/AddBtn");
            string added = run.Do("click CommodityBtn[2]/AddBtn");

            Assert.Contains("CommodityBtn[1]/Info  \"物品名称: 商品1-0-1\"", opened);
            Assert.Contains("CommodityBtn[2]/Info  \"物品名称: 商品1-1-1\"", opened);
            // One add per good gives a cart count of 2.
            Assert.Contains("当前购物车\\n2件物品", added);
            run.Do("click CommodityPanel/BG/BackBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.CommodityPanel));
        }

        [Fact]
        public void ArrivalTimePanelListsIncomingDeliveriesWithTheirGoodsAndState()
        {
            using var run = new GameRun();
            int id = Store(run, out HttpClient http);
            int uc = (int)GameRun.Ask(http, "/unlockCharacter?storeId=" + id + "&characterType=0")["Id"];
            GameRun.Ask(http, "/processer?storeId=" + id + "&userCharacterId=" + uc);
            Delivery(http, id, "[{\"Id\":101,\"Amount\":20}]");
            // This second delivery is the one carried; the first stays waiting, so the two rows
            // show different states.
            int carried = Delivery(http, id, "[{\"Id\":111,\"Amount\":30},{\"Id\":121,\"Amount\":40}]");
            GameRun.Ask(http, "/dispatch2?id=" + uc + "&deliveryId=" + carried);
            GameRun.Ask(http, "/arrive2?id=" + uc);   // picked up: on its way
            run.LogIn("ann", "pw");

            Open(run, PanelType.ArrivalTimePanel);
            string rows = run.Player.Show("ArrivalTimePanel");

            // Each row's Name lists its goods as name*amount, one per line.
            Assert.Contains("Name  \"商品1-0-1*20\\n\"", rows);
            Assert.Contains("Name  \"商品1-1-1*30\\n商品1-2-1*40\\n\"", rows);
            Assert.Contains("来源:绿洲商场", rows);
            Assert.Contains("状态:等待派送", rows);
            Assert.Contains("状态:运输中", rows);
            // At 10 gold per unit, 20 units give 200 and 30 + 40 = 70 units give 700.
            Assert.Contains("金额\\n200\\n", rows);
            Assert.Contains("金额\\n700\\n", rows);
            run.Do("click ArrivalTimePanel/BG/BackBtn");
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.ArrivalTimePanel));
        }
    }
}
