using System.IO;
using System.Linq;
using System.Net.Http;
using Hotfix;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StoreLifeTests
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
        public void X2_Leaflets()
        {
            using var run = new GameRun();
            var ann = run.MakeAccount("ann", "pw", "Ann");
            Shop(ann, 3, 1);
            var http = run.MakeAccount("bob", "pw", "Bob");
            int st = Shop(http, 1, 8);
            run.LogIn("bob", "pw");
            run.Do("wait 3");
            run.Output.WriteLine("CUSTOMERS " + string.Join(",", IO.playercharacterManager.customercharacters.Values.Select(c => c.reportData.SlotIndex + "@" + c.transform.position)));
            foreach (var c in IO.playercharacterManager.customercharacters.Values.ToList())
            {
                run.Output.WriteLine("TAP " + c.reportData.SlotIndex + " " + c.name);
            }
            run.Do("tap Customer[1]");
            run.Do("tap Customer[2]");
            run.Do("wait 12");
            run.Output.WriteLine("AT ZERO");
            GameRun.Ask(http, "/storeSync?storeId=" + st + "&leaflets=0");
            UserData.user.Leaflets = 0;
            run.Do("click MainPanel/Leaflets");
            run.Do("click OkBtn");
            run.Do("wait 1");
            run.Output.WriteLine(run.Player.Show("GUI"));
            Dump(run, "l2");
        }

        [Fact]
        public void X3_Stamina()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int st = Shop(http, 1, 8);
            run.LogIn("bob", "pw");
            run.Do("click ActionSlider/ActionBtn");
            run.Do("wait 8");
            for (int i = 0; i < 8; i++) run.Do("tap Customer[1]");
            run.Do("click ActionSlider/ActionBtn");
            run.Do("click OkBtn");
            run.Do("click UP/Money/MoneyBtn");
            run.Do("click OkBtn");
            run.Do("wait 1");
            run.Output.WriteLine(run.Player.Show("GUI"));
            Dump(run, "l3");
        }
            [Fact]
        public void X4_Sync()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int st = Shop(http, 1, 8);
            run.LogIn("bob", "pw");
            run.Do("wait 2.5");
            run.Do("tap Customer[1]");
            run.Output.WriteLine("CLIENT " + UserData.user.Gold + " " + UserData.user.Leaflets + " " + UserData.user.Exp + " " + string.Join(",", UserData.userItemDict.Values.Select(u => u.Id + ":" + u.Amount)));
            run.Output.WriteLine("SERVER " + GameRun.Ask(http, "/store?id=" + st).ToString(Newtonsoft.Json.Formatting.None));
            run.Do("wait 9");
            run.Do("tap Customer[1]");
            run.Do("tap Gold");
            run.Do("wait 3");
            run.Output.WriteLine("CLIENT " + UserData.user.Gold + " " + UserData.user.Leaflets + " " + UserData.user.Exp + " " + string.Join(",", UserData.userItemDict.Values.Select(u => u.Id + ":" + u.Amount)));
            run.Output.WriteLine("SERVER " + GameRun.Ask(http, "/store?id=" + st).ToString(Newtonsoft.Json.Formatting.None));
            run.Output.WriteLine("PROFIT " + GameRun.Ask(http, "/profit?storeId=" + st).ToString(Newtonsoft.Json.Formatting.None));
            Dump(run, "l4");
        }
    }
}
