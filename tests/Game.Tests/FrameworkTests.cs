/*
 * Checks the framework rules the game's jobs depend on, each test in a fresh GameRun. The rules
 * covered are the login answer filling UserData, the A* path finder, the LoadPanel loader driven
 * by LoadData's statics, a guide command list, and the tips window callback. Each test sets up
 * state on the server through an HTTP client or by writing the game's static fields. It then
 * drives the game with Player commands and checks statics, open panels and printed output.
 */
using System.Linq;
using Hotfix;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The framework rules the jobs rest on, driven through the game's own managers and data.</summary>
    public class FrameworkTests
    {
        [Fact]
        public void LoginAnswerFillsUserDataAndAStoresNestedFieldsReparse()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("carol", "pw", "Carol");
            // The store is created before login, so the login answer already carries it;
            // createStore's info is the new store's id.
            int storeId = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=2&bigType=3");
            run.LogIn("carol", "pw");

            Assert.Equal("Carol", UserData.user.Nick);
            Assert.Equal(3000, UserData.user.Gold);
            Assert.Equal(storeId, UserData.store.Id);
            // User and Containers arrive as nested JSON tokens, so ToString followed by a
            // deserialize checks that they reparse as full objects.
            Assert.Equal("Carol", JsonConvert.DeserializeObject<User>(UserData.store.User.ToString()).Nick);
            var containers = JsonConvert.DeserializeObject<Container[]>(UserData.store.Containers.ToString());
            Assert.NotEmpty(containers);
            Assert.Equal(containers.Length, UserData.containers.Count);
            // A new store's first container is expected to hold no items.
            Assert.Empty(JsonConvert.DeserializeObject<UserItem[]>(containers[0].UserItems.ToString()));
        }

        [Fact]
        public void AStarPathGoesAroundAWall()
        {
            using var run = new GameRun();
            var map = new GameObject("Map");
            // Layer 9 must be the layer GetMask("Wall") selects, or InitManager would not treat
            // the collider as blocking. The wall covers x -0.5..0.5 and y -2..2.
            var wall = new GameObject("Wall") { layer = 9 };
            wall.transform.SetParent(map.transform);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
            foreach (var corner in new[] { new Vector3(-4, -4, 0), new Vector3(4, 4, 0) })
            {
                var c = new GameObject("Corner");
                c.transform.SetParent(map.transform, false);
                c.transform.localPosition = corner;
            }

            // The 0.3 tolerance allows the last node to sit a little off the goal with 0.25-unit
            // cells. No node may enter the wall's box, and some node must pass beyond its ends at
            // |y| > 2.
            IO.astarManager.InitManager(0.25f, LayerMask.GetMask("Wall"), true, true, map, 1);
            var path = IO.astarManager.AStarFindPath(new Vector3(-3, 0, 0), new Vector3(3, 0, 0)).ToList();

            Assert.NotEmpty(path);
            Assert.True(Vector3.Distance(path.Last().pos, new Vector3(3, 0, 0)) < 0.3f);
            Assert.DoesNotContain(path, n => Mathf.Abs(n.pos.x) <= 0.5f && Mathf.Abs(n.pos.y) <= 2f);
            Assert.Contains(path, n => Mathf.Abs(n.pos.y) > 2f);
        }

        [Fact]
        public void LoaderLoadsTheSceneOpensRunsAndClearsWhatLoadDataLists()
        {
            using var run = new GameRun();
            bool acted = false;
            LoadData.loadid = 2;
            LoadData.open.Add(PanelType.TaskPanel);
            LoadData.clear.Add(PanelType.LoginPanel);
            // The action records whether TaskPanel is already open when it runs, so acted being
            // true shows the listed panels open before the action. Afterwards the loader is
            // expected to have emptied open and nulled action.
            LoadData.action = () => acted = IO.panelManager.IsOpenPanel(PanelType.TaskPanel);
            LoadData.bloadpanel = true;
            IO.panelManager.OpenPanel(PanelType.LoadPanel);
            run.Do("wait 0.2");

            Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.True(acted);
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.TaskPanel));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.LoginPanel));
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.LoadPanel));
            Assert.Empty(LoadData.open);
            Assert.Null(LoadData.action);
        }

        [Fact]
        public void GuideCommandListWaitsForAClickThenRunsToItsEnd()
        {
            using var run = new GameRun();
            // The first command of entry 4 shows a dialog and waits for a tap, so guideId stays 0.
            // The tap lets the remaining commands run to the end, leaving guideId at 6.
            IO.commandManager.AddCommands(UniversalData.universaldata[4]);
            run.Do("wait 0.1");
            Assert.Contains("今天的顾客太少了", run.Player.Show("GuideDialogPanel"));
            Assert.Equal(0, UserData.guideId);

            run.Do("tap GuideDialogPanel");

            Assert.False(IO.panelManager.IsOpenPanel(PanelType.GuideDialogPanel));
            Assert.Equal(6, UserData.guideId);
        }

        [Fact]
        public void TipsWindowAnswersItsCallbackWithTheChoice()
        {
            using var run = new GameRun();
            bool? okAnswer = null, cancelAnswer = null;
            // Each window is answered before the next is made: OkBtn passes true to OnComplete and
            // CancelBtn passes false, and neither window remains under GUI.
            Model.IO.tipswindowManager.CreateTipsWindow("提示", "第一个", "确认", "取消").OnComplete(b => okAnswer = b);
            run.Do("click OkBtn");
            Model.IO.tipswindowManager.CreateTipsWindow("提示", "第二个", "确认", "取消").OnComplete(b => cancelAnswer = b);
            run.Do("click CancelBtn");

            Assert.True(okAnswer);
            Assert.False(cancelAnswer);
            Assert.DoesNotContain("TipsWindow", run.Player.Show("GUI"));
        }
    }
}
