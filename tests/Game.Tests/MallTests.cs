/*
 * Tests moving between the city map (scene 2) and the mall (scene 4): login, floor buttons, the
 * back button, the map's building and processing centre with their panels, the floor panel, and
 * pinch zoom. In test mode MapPanel leaves for the mall by itself. ClickUntil therefore runs
 * frames only until the map shows, and OnTheCityMap rebuilds the map's objects with the managers'
 * own calls after ToTheEmptyCityMap empties them. Server state is prepared over HTTP, and the
 * checks read the Player's printed tree, where lines starting with + and - show objects added and
 * removed.
 */
using System;
using System.Linq;
using System.Net.Http;
using Hotfix;
using TencentMap.CoordinateSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The map and the mall: enter, switch floors, go back, the city map's buildings, zoom.</summary>
    public class MallTests
    {
        /// <summary>
        /// These are the store labels as the Player prints them: slot number, owner name in colour
        /// and level. The newline appears escaped as \n, and they are Carol's slot 2 on floor 1 and
        /// slot 4 on floor 2.
        /// </summary>
        const string Carols1F = "2号<color=green>Carol</color>店铺\\n<color=black>Lv. 1</color>";
        const string Carols2F = "4号<color=green>Carol</color>店铺\\n<color=black>Lv. 1</color>";

        /// <summary>Test setup: Carol rents slot 2 of floor 1 and slot 4 of floor 2 of the one building, a shelf in use in the second.</summary>
        static void CarolsStores(GameRun run)
        {
            var carol = run.MakeAccount("carol", "pw", "Carol");
            GameRun.Ask(carol, "/createStore?name=C1&buildingId=1&layer=0&slot=2&bigType=1");
            int c2 = (int)GameRun.Ask(carol, "/createStore?name=C2&buildingId=1&layer=1&slot=4&bigType=1");
            GameRun.Ask(carol, "/unlockShelf?storeId=" + c2 + "&unlockIndex=0&bigType=1");
            GameRun.Ask(carol, "/useShelf?storeId=" + c2 + "&index=0&level=1");
        }

        /// <summary>Clicks a button and runs frames only until the condition holds (the test-mode map leaves at once).</summary>
        static void ClickUntil(GameRun run, string button, Func<bool> until)
        {
            // This invokes onClick directly instead of through a Player command, so no fixed wait
            // runs past the moment the map shows. After at most 600 frames the condition must
            // hold.
            run.Player.Find(button).GetComponent<Button>().onClick.Invoke();
            for (int i = 0; i < 600 && !until(); i++) EngineLoop.Frame();
            Assert.True(until());
        }

        /// <summary>
        /// The map counts as shown only once nameText has been filled in, not merely when the panel
        /// is open.
        /// </summary>
        static bool MapShown() => IO.panelManager.IsOpenPanel(PanelType.MapPanel)
            && IO.panelManager.GetPanelInfo(PanelType.MapPanel).container.GetComponent<MapPanel>().nameText.text != "";

        /// <summary>
        /// The map scene with the city's building and processing centre, as MapPanel would make them out of test mode:
        /// the loader to scene 2 (as MainPanel's BackBtn does, without the test-mode MapPanel), then the managers' own calls.
        /// </summary>
        static void OnTheCityMap(GameRun run, HttpClient http)
        {
            run.ToTheEmptyCityMap();
            // The building comes from /viwe at fixed coordinates, and the centre is the first
            // entry within range 5. The centre is placed a little away from the building.
            var building = GameRun.Ask(http, "/viwe?x=39.898193&y=116.586023").ToObject<Building>();
            var processing = GameRun.Ask(http, "/processingList?x=39.898193&y=116.586023&range=5")[0].ToObject<Processing>();
            IO.buildingManager.CreateBuilding(building, new Coordinate(39.898193, 116.586023));
            IO.processingManager.CreateProcessing(processing, new Coordinate(39.901, 116.589));
            run.Do("wait 0.1");
        }

        /// <summary>
        /// Counts root objects named Store. A mall floor is expected to have six.
        /// </summary>
        static int StoreObjects() => EngineLoop.Roots.Count(r => r && r.name == "Store");

        [Fact]
        public void LoggingInShowsTheMapThenLandsOnTheMallsFirstFloorWithItsSixLabelledSlots()
        {
            using var run = new GameRun();
            CarolsStores(run);
            run.MakeAccount("bob", "pw", "Bob");
            run.Do("type Account bob");
            run.Do("type Password pw");

            // Logging in passes through scene 2 first, where the map shows Bob's name, gold 5000
            // and a slider.
            ClickUntil(run, "LoginPanel/LoginBtn", MapShown);
            string map = run.Player.Show("GUI/MapPanel");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("Name  \"Bob\"", map);
            Assert.Contains("Gold  \"5000\"", map);
            Assert.Contains("Slider  [slider:", map);

            // One short wait lets the test-mode map leave. The map is removed, MainPanel is added
            // and scene 4 loads, with six stores: Carol's slot 2 labelled with her name and empty
            // slot 0 labelled by its number.
            string printed = run.Do("wait 0.1");
            Assert.Contains("- GUI/MapPanel", printed);
            Assert.Contains("+ GUI/MainPanel", printed);
            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(6, StoreObjects());
            Assert.Contains("Name  \"" + Carols1F + "\"", printed);
            Assert.Contains("Name  \"0号店铺\"", printed);
            Assert.Contains("1FBtn  [button] sprite=当前楼层", printed);
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void FloorButtonsRedrawTheSixSlotsFromTheServer()
        {
            using var run = new GameRun();
            CarolsStores(run);
            run.LogIn("carol", "pw");

            // 2FBtn redraws floor two from the server. Slot 4 holds Carol's C2, slot 2 is empty
            // with User null, and the 2F sprite marks the current floor.
            string printed = run.Do("click 2FBtn");
            Assert.Contains("Name  \"" + Carols2F + "\"", printed);
            Assert.Contains("Name  \"2号店铺\"", printed);
            Assert.Contains("2FBtn  [button] sprite=当前楼层", printed);
            Assert.Equal("C2", IO.storeManager.GetStore(4).data.Name);
            Assert.Null(IO.storeManager.GetStore(2).data.User);
            Assert.Contains("Name  \"Carol\"", run.Player.Show("GUI/MainPanel/UP"));

            // Clicking 3F twice must not duplicate store objects: there are still six, all
            // unowned.
            run.Do("click 3FBtn");
            run.Do("click 3FBtn");
            Assert.Equal(6, StoreObjects());
            Assert.All(Enumerable.Range(0, 6), slot => Assert.Null(IO.storeManager.GetStore(slot).data.User));
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void BackGoesThroughTheLoaderToTheMapWhichInTestModeEntersTheMallAgain()
        {
            using var run = new GameRun();
            run.MakeAccount("bob", "pw", "Bob");
            run.LogIn("bob", "pw");

            // Back goes through the loader to scene 2, closing MainPanel and emptying the mall's
            // stores. A short wait then returns to the mall.
            ClickUntil(run, "MainPanel/BackBtn", MapShown);
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.MainPanel));
            Assert.Empty(IO.storeManager.stores);

            run.Do("wait 0.1");
            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.MainPanel));
            Assert.Equal(6, StoreObjects());
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void TheCityMapsBuildingAndProcessingCentreShowTheirLabelsPanelsAndEnterTheMall()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            run.LogIn("bob", "pw");
            OnTheCityMap(run, http);

            string map = run.Player.Show("GUI");
            // Carriage returns are removed so that each label's Name line can be matched directly
            // under its button, indented four spaces.
            Assert.Contains("FollowBuildingBtn\n    Name  \"绿洲商场\"", map.Replace("\r", ""));
            Assert.Contains("FollowProcessingBtn\n    Name  \"加工中心\"", map.Replace("\r", ""));
            Assert.Contains("Info  \"商城名称绿洲商场\"", map);

            // Centre 1's BuildingPanel shows factory info and BuyBtn but no EnterBtn. Building 1's
            // panel shows mall info with a floor count of 4 and no BuyBtn.
            string printed = run.OpenBuildingPanel(p => p.InitPanel((ProcessingModel)IO.processingManager.GetProcessing(1)));
            Assert.Contains("Info  \"工厂名称加工中心\"", printed);
            Assert.Contains("BuyBtn", printed);
            Assert.DoesNotContain("EnterBtn", printed);
            Assert.Contains("- GUI/BuildingPanel", run.Do("click BuildingPanel/BackBtn"));

            printed = run.OpenBuildingPanel(p => p.InitPanel((BuildingModel)IO.buildingManager.GetBuilding(1)));
            Assert.Contains("Info  \"商城名称绿洲商场\\n楼层数4\"", printed);
            Assert.DoesNotContain("BuyBtn", printed);
            run.Do("click BuildingPanel/BackBtn");

            // DispatchBtn opens ProcesserListPanel, which is cleared at once so that EnterBtn can
            // be clicked. Entering loads the mall and empties both map managers.
            Assert.Contains("+ GUI/ProcesserListPanel", run.Do("click FollowBuildingPanel/BG/DispatchBtn"));
            IO.panelManager.ClearPanel(PanelType.ProcesserListPanel);
            printed = run.Do("click FollowBuildingPanel/BG/EnterBtn");
            Assert.Contains("- GUI/FollowBuildingBtn", printed);
            Assert.Contains("+ GUI/MainPanel", printed);
            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(6, StoreObjects());
            Assert.Empty(IO.buildingManager.buildings);
            Assert.Empty(IO.processingManager.processings);

            // Back on the map, CloseBtn removes only FollowBuildingPanel and leaves building 1 in
            // its manager.
            OnTheCityMap(run, http);
            Assert.Contains("- GUI/FollowBuildingPanel", run.Do("click FollowBuildingPanel/BG/CloseBtn"));
            Assert.NotNull(IO.buildingManager.GetBuilding(1));
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void FloorPanelFromTheBuildingPanelSwitchesFloorsIntoTheMallOrGoesBackToTheMap()
        {
            using var run = new GameRun();
            CarolsStores(run);
            var http = run.MakeAccount("bob", "pw", "Bob");
            GameRun.Ask(http, "/createStore?name=B&buildingId=1&layer=1&slot=1&bigType=1");
            run.LogIn("bob", "pw");
            OnTheCityMap(run, http);
            run.OpenBuildingPanel(p => p.InitPanel((BuildingModel)IO.buildingManager.GetBuilding(1)));

            // EnterBtn swaps BuildingPanel for FloorPanel's floor list. The six store objects
            // already exist.
            string printed = run.Do("click BuildingPanel/BG/EnterBtn");
            Assert.Contains("- GUI/BuildingPanel", printed);
            Assert.Contains("+ GUI/FloorPanel/Scroll View/Viewport/Content/Floor2Btn", printed);
            Assert.Equal(6, StoreObjects());

            // Floor2Btn enters floor 2 directly, and MainPanel shows stamina at 15/15 and leaflets
            // at 10 / 10. 1FBtn then redraws floor 1.
            printed = run.Do("click Floor2Btn");
            Assert.Contains("- GUI/FloorPanel", printed);
            Assert.Contains("+ GUI/MainPanel", printed);
            Assert.Contains("Name  \"" + Carols2F + "\"", run.Player.Show("GUI"));
            string mall = run.Player.Show("MainPanel");
            Assert.Contains("2FBtn  [button] sprite=当前楼层", mall);
            Assert.Contains("\"体力值: 15/15\"", mall);
            Assert.Contains("LeafletsText  \"10 / 10\"", mall);
            Assert.Contains("Name  \"" + Carols1F + "\"", run.Do("click 1FBtn"));

            OnTheCityMap(run, http);
            run.OpenBuildingPanel(p => p.InitPanel((BuildingModel)IO.buildingManager.GetBuilding(1)));
            run.Do("click BuildingPanel/BG/EnterBtn");
            // MapBtn on FloorPanel closes the floor list and goes back to scene 2 through the
            // loader.
            ClickUntil(run, "FloorPanel/MapBtn", MapShown);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.FloorPanel));
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void PinchingZoomsTheMallCameraWithinSixteenToThirty()
        {
            using var run = new GameRun();
            run.MakeAccount("bob", "pw", "Bob");
            run.LogIn("bob", "pw");
            // The mall camera starts at 30, the widest size allowed.
            Assert.Equal(30, Camera.main.orthographicSize);

            // Over 61 frames, two touches stay centred on (540, 960) while their gap moves evenly
            // from 'from' to 'to'. Frame 0 is Began, frame 60 is Ended, and the touches are
            // cleared afterwards.
            void Pinch(float from, float to)
            {
                for (int i = 0; i <= 60; i++)
                {
                    float d = from + (to - from) * i / 60;
                    var phase = i == 0 ? TouchPhase.Began : i == 60 ? TouchPhase.Ended : TouchPhase.Moved;
                    Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(540 - d / 2, 960), phase = phase },
                                     new Touch { fingerId = 1, position = new Vector2(540 + d / 2, 960), phase = phase });
                    EngineLoop.Frame();
                }
                Input.SetTouches();
            }

            Pinch(100, 400);                       // fingers apart: 300 px zoom in by 5 units
            Assert.Equal(25, Camera.main.orthographicSize, 1);
            // At 300 px per 5 units, a 900 px spread would take size 25 down to 10, so it stops at
            // 16. Closing by 900 px from 16 would reach 31, so it stops at 30.
            Pinch(100, 1000);
            Assert.Equal(16, Camera.main.orthographicSize);
            Pinch(1000, 100);
            Assert.Equal(30, Camera.main.orthographicSize);
        }
    }
}
