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
        public void X1_Customers()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int st = Shop(http, 1, 8);
            GameRun.Ask(http, "/unlockCharacter?storeId=" + st + "&characterType=0");
            GameRun.Ask(http, "/useCharacter?storeId=" + st + "&index=0&level=1");
            run.LogIn("bob", "pw");
            var sw = System.Diagnostics.Stopwatch.StartNew(); for (int i = 0; i < 30; i++) { run.Do("wait 1"); run.Output.WriteLine("T " + i + " " + sw.ElapsedMilliseconds); }
            run.Output.WriteLine(run.Player.Show("GUI/MainPanel/UP"));
            run.Output.WriteLine(GameRun.Ask(http, "/store?id=" + st).ToString(Newtonsoft.Json.Formatting.None));
            Dump(run, "l1");
        }
    }
}
