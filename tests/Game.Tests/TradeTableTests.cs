using System.IO;
using System.Linq;
using System.Net.Http;
using Hotfix;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TradeTableTests
    {
        static void Dump(GameRun run, string name) => File.WriteAllText("/tmp/hG/explore/" + name + ".txt", run.Output.ToString());

        static int Shop(HttpClient http, int slot, int items)
        {
            int st = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=" + slot + "&bigType=1");
            GameRun.Ask(http, "/unlockShelf?storeId=" + st + "&unlockIndex=0");
            GameRun.Ask(http, "/useShelf?storeId=" + st + "&index=0&level=1");
            GameRun.Ask(http, "/unlockItem?storeId=" + st + "&unlockIndex=0");
            for (int i = 0; i < items; i++) GameRun.Ask(http, "/buyItem?storeId=" + st + "&mainType=0&level=1");
            return st;
        }

        [Fact]
        public void X1_Table()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int st = Shop(http, 1, 6);
            run.LogIn("bob", "pw");
            var table = GameRun.Ask(http, "/store?id=" + st)["TradeTables"][0].ToObject<TradeTable>();
            run.Output.WriteLine("OPEN TABLE");
            var model = IO.tradetableManager.CreateTradeTable(table, IO.storeManager.curmodel.transform.position);
            IO.panelManager.OpenPanel(PanelType.TradeTablePanel).container.GetComponent<TradeTablePanel>().InitPanel(model.data);
            run.Do("wait 0.1");
            run.Output.WriteLine(run.Player.Show("GUI/TradeTablePanel"));
            run.Do("click ScrollView2/Viewport/Content/TradeTableItemBtn/Btn");
            run.Output.WriteLine(run.Player.Show("GUI/PutTradeTablePanel"));
            run.Do("click AmountAddBtn");
            run.Do("click AmountAddBtn");
            run.Do("click PriceAddBtn");
            run.Do("click PutShelfBtn");
            run.Output.WriteLine(GameRun.Ask(http, "/store?id=" + st).ToString(Newtonsoft.Json.Formatting.None));
            run.Output.WriteLine(run.Player.Show("GUI/TradeTablePanel"));
            run.Do("click ScrollView1/Viewport/Content/TradeTableItemBtn/Btn");
            run.Output.WriteLine(GameRun.Ask(http, "/store?id=" + st).ToString(Newtonsoft.Json.Formatting.None));
            run.Output.WriteLine(run.Player.Show("GUI/TradeTablePanel"));
            Dump(run, "x1");
        }

        [Fact]
        public void X2_ListAndBuy()
        {
            using var run = new GameRun();
            var ann = run.MakeAccount("ann", "pw", "Ann");
            int sa = Shop(ann, 3, 5);
            var ui = GameRun.Ask(ann, "/store?id=" + sa)["UserItems"][0];
            int ta = (int)GameRun.Ask(ann, "/store?id=" + sa)["TradeTables"][0]["Id"];
            GameRun.Ask(ann, "/onTradeTable?storeId=" + sa + "&userItemId=" + ui["Id"] + "&tradeTableId=" + ta + "&amount=3&price=20");
            var http = run.MakeAccount("bob", "pw", "Bob");
            int st = Shop(http, 1, 2);
            run.LogIn("bob", "pw");
            run.Output.WriteLine("OPEN LIST");
            IO.panelManager.OpenPanel(PanelType.TradeTableListPanel);
            run.Do("wait 0.1");
            run.Output.WriteLine(run.Player.Show("GUI/TradeTableListPanel"));
            run.Output.WriteLine("OPEN ANN TABLE");
            var table = GameRun.Ask(http, "/store?id=" + sa)["TradeTables"][0].ToObject<TradeTable>();
            var model = IO.tradetableManager.CreateTradeTable(table, IO.storeManager.GetStore(3).transform.position);
            IO.panelManager.OpenPanel(PanelType.TradeTablePanel).container.GetComponent<TradeTablePanel>().InitPanel(model.data);
            run.Do("wait 0.1");
            run.Output.WriteLine(run.Player.Show("GUI/TradeTablePanel"));
            run.Do("click ScrollView1/Viewport/Content/TradeTableItemBtn/BuyBtn");
            run.Output.WriteLine(run.Player.Show("GUI/TradeTablePanel"));
            run.Output.WriteLine(GameRun.Ask(http, "/store?id=" + st).ToString(Newtonsoft.Json.Formatting.None));
            run.Output.WriteLine(GameRun.Ask(http, "/store?id=" + sa).ToString(Newtonsoft.Json.Formatting.None));
            run.Do("click BG/BackBtn");
            run.Output.WriteLine("VISIT");
            IO.panelManager.OpenPanel(PanelType.TradeTableListPanel);
            run.Do("wait 0.1");
            GameRun.Ask(ann, "/onTradeTable?storeId=" + sa + "&userItemId=" + ui["Id"] + "&tradeTableId=" + ta + "&amount=1&price=20");
            IO.panelManager.ClearPanel(PanelType.TradeTableListPanel);
            IO.panelManager.OpenPanel(PanelType.TradeTableListPanel);
            run.Do("wait 0.1");
            run.Output.WriteLine(run.Player.Show("GUI/TradeTableListPanel"));
            run.Do("click TradeTableListBtn/Button");
            run.Do("wait 1");
            run.Output.WriteLine(run.Player.Show("GUI"));
            run.Output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + " store " + UserData.store.Id);
            Dump(run, "x2");
        }
            [Fact]
        public void X3_Shelf()
        {
            using var run = new GameRun();
            var ann = run.MakeAccount("ann", "pw", "Ann");
            int sa = Shop(ann, 3, 5);
            var sj = GameRun.Ask(ann, "/store?id=" + sa);
            GameRun.Ask(ann, "/onSale?storeId=" + sa + "&userItemId=" + sj["UserItems"][0]["Id"] + "&containerId=" + sj["Containers"][0]["Id"] + "&amount=4&price=18");
            var http = run.MakeAccount("bob", "pw", "Bob");
            int st = Shop(http, 1, 2);
            var uc = GameRun.Ask(http, "/unlockCharacter?storeId=" + st + "&characterType=0");
            GameRun.Ask(http, "/processer?storeId=" + st + "&userCharacterId=" + uc["Id"]);
            run.LogIn("bob", "pw");
            run.Output.WriteLine("OPEN SHELF");
            var store = IO.storeManager.GetStore(3).data;
            var panel = IO.panelManager.OpenPanel(PanelType.StoreShelfItemPanel).container.GetComponent<StoreShelfItemPanel>();
            panel.InitPanel(store, store.Containers.First());
            run.Do("wait 0.1");
            run.Output.WriteLine(run.Player.Show("GUI/StoreShelfItemPanel"));
            run.Output.WriteLine(run.Player.Show("GUI/StoreCharacterBagPanel"));
            run.Do("click StoreCharacterBagTitleBtn[2]");
            run.Do("click StoreShelfItemBtn/AddBtn");
            run.Output.WriteLine(run.Player.Show("GUI/StoreCharacterBagPanel"));
            run.Output.WriteLine(GameRun.Ask(http, "/viewBag?buildingId=1&storeId=-1").ToString(Newtonsoft.Json.Formatting.None));
            run.Output.WriteLine(GameRun.Ask(http, "/store?id=" + sa).ToString(Newtonsoft.Json.Formatting.None));
            run.Do("click BG/BuyBtn");
            run.Output.WriteLine(GameRun.Ask(http, "/deliveryList").ToString(Newtonsoft.Json.Formatting.None));
            Dump(run, "x3");
        }
    }
}
