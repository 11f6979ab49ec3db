using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Reflection;
using GameHost;
using GameServer;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One run of the game as a new process would find it, against a fresh game server started in-process on a free
    /// loopback port: the game's static holders reset, the Player booted.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly StringWriter Output = new StringWriter();
        public Player Player { get; private set; }
        /// <summary>
        /// Each run starts its own server. The game keeps its state in statics, so the assembly
        /// attribute above disables parallel tests.
        /// </summary>
        readonly WebApplication server = GameServerHost.Start();
        /// <summary>
        /// A fresh folder for each run, deleted in Dispose.
        /// </summary>
        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public GameRun()
        {
            // These stay set across later Boots, so a re-boot finds the same server and the data
            // saved so far.
            Environment.SetEnvironmentVariable("GAME_SERVER", GameServerHost.Address(server));
            Environment.SetEnvironmentVariable("GAME_DATA", dataFolder);
            Boot();
        }

        /// <summary>Starts the game (again, as a new process would, keeping the server and the saved data).</summary>
        public void Boot()
        {
            // Statics are cleared before the new Player exists, so nothing carries over from an
            // earlier run or test.
            ResetStatics(typeof(Model.GameStart).Assembly);
            Player = new Player(Output);
            Player.Boot();
        }

        public string ServerAddress => GameServerHost.Address(server);

        /// <summary>
        /// Test setup, not a job's steps: an account made straight on the server (register, log in, nickname), and an
        /// HTTP client logged in as it, for preparing more state the same way.
        /// </summary>
        public HttpClient MakeAccount(string account, string password, string nick)
        {
            // The cookie container keeps the session from /login for every later call made with
            // this client.
            var http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(ServerAddress) };
            var form = new Dictionary<string, string> { ["username"] = account, ["password"] = password, ["password2"] = password };
            Ask(http, "/register", new FormUrlEncodedContent(form));
            Ask(http, "/login", new FormUrlEncodedContent(form));
            // Escaped because a nick may hold characters that are not allowed in a query.
            Ask(http, "/setNick?nick=" + Uri.EscapeDataString(nick) + "&gender=true");
            return http;
        }

        /// <summary>A server call that must succeed; its info.</summary>
        public static JToken Ask(HttpClient http, string pathAndQuery, HttpContent form = null)
        {
            // GET when no form is given, POST otherwise. Both block until the answer arrives.
            var response = form == null ? http.GetAsync(pathAndQuery).Result : http.PostAsync(pathAndQuery, form).Result;
            var result = JObject.Parse(response.Content.ReadAsStringAsync().Result);
            // Code 1 means accepted; any other code fails the test and shows the server's info.
            Assert.True((int)result["code"] == 1, pathAndQuery + " refused: " + result["info"]);
            return result["info"];
        }

        /// <summary>Logs in on the login screen; returns what the Player printed.</summary>
        public string LogIn(string account, string password) =>
            Do("type Account " + account) + Do("type Password " + password) + Do("click LoginPanel/LoginBtn");

        /// <summary>
        /// Test setup for the city map, which MapPanel's test mode leaves at once: the loader takes the game from the mall
        /// to scene 2, and the map managers are emptied for the test to create its buildings the program's way.
        /// </summary>
        public void ToTheEmptyCityMap()
        {
            LoadData.loadid = 2;
            LoadData.clear.Add(PanelType.MainPanel);
            LoadData.bloadpanel = true;
            Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
            Do("wait 0.1");
            // The city map keeps its processing and buildings from the load; they are cleared so
            // each test makes its own.
            Hotfix.IO.processingManager.ClearAllProcessing();
            Hotfix.IO.buildingManager.ClearAllBuilding();
        }

        /// <summary>BuildingPanel, which nothing in the code opens, opened by the program's own call and given a map building or centre; what it shows.</summary>
        public string OpenBuildingPanel(Action<BuildingPanel> init)
        {
            init(Hotfix.IO.panelManager.OpenPanel(PanelType.BuildingPanel).container.GetComponent<BuildingPanel>());
            return Player.Show("GUI/BuildingPanel");
        }

        /// <summary>Runs one command and returns what it printed.</summary>
        public string Do(string command)
        {
            // Only text printed after this offset belongs to the command.
            int start = Output.GetStringBuilder().Length;
            Player.Execute(command);
            return Output.ToString().Substring(start);
        }

        static void ResetStatics(Assembly assembly)
        {
            // Open generic types are skipped because their static fields cannot be set.
            foreach (var type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                // Constants and readonly fields are skipped. Other value types go back to their
                // default, references to null.
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                // Reflection runs a type initializer only once a process; calling its code again runs it anew.
                if (type.TypeInitializer != null)
                    unsafe { ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
            }
        }

        public void Dispose()
        {
            // The server stops first, then the saved data is removed.
            server.StopAsync().GetAwaiter().GetResult();
            if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
        }
    }
}
