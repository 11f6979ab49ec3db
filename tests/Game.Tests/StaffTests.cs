/*
 * Drives the staff panels of the running client for one account with a store on floor 1. Each
 * result is checked in both UserData and the server's /store answer. Store prepares the server
 * side before login. A panel with no in-game opener is opened through Open<T>, given its data by
 * InitPanel and run 0.1 seconds before it is clicked. Gold figures share one start: a hire or an
 * unlock leaves 2500, and a wage of 50 after the server unlock leaves 2450. Server levels are
 * strings of three comma-separated entries, the first for type 0.
 */
using System.Linq;
using System.Net.Http;
using Hotfix;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Staff: hire, unlock a type, put on duty, assign roles, station at a shelf. CharacterShopPanel,
    /// UPCharacterPanel, CharacterInformationPanel, CharacterSendPanel and SpecialCustomerSendPanel have no opener in the
    /// code: they are opened here by the program's own call, IO.panelManager.OpenPanel, and given what their InitPanel takes.
    /// </summary>
    public class StaffTests
    {
        /// <summary>
        /// Player path of the first staff-type row in CharacterPanel, which several tests click and
        /// read.
        /// </summary>
        const string ItemBtn = "CharacterPanel/BG/Scroll View/Viewport/Content/CharacterItemBtn";

        /// <summary>Test setup: Bob's store on floor 1, slot 0, with employee type 0 unlocked when asked; the store's id.</summary>
        static int Store(GameRun run, out HttpClient http, bool unlocked = true)
        {
            http = run.MakeAccount("bob", "pw", "Bob");
            int st = (int)GameRun.Ask(http, "/createStore?name=Shop&buildingId=1&layer=0&slot=0&bigType=1");
            // With type 0 unlocked on the server, the client logs in with one employee of that
            // type.
            if (unlocked) GameRun.Ask(http, "/unlockCharacter?storeId=" + st + "&characterType=0");
            return st;
        }

        /// <summary>
        /// The server's view of the store, to check that client actions were saved.
        /// </summary>
        static JToken ServerStore(HttpClient http, int st) => GameRun.Ask(http, "/store?id=" + st);

        /// <summary>Opens a panel as the program's own call would; the caller hands it its data before it starts.</summary>
        static T Open<T>(PanelType panel) where T : Component => IO.panelManager.OpenPanel(panel).container.GetComponent<T>();

        /// <summary>
        /// Counts the cards the staff shop holds at this moment.
        /// </summary>
        static int ShopCards() => IO.panelManager.GetPanelInfo(PanelType.CharacterShopPanel).container.GetComponent<CharacterShopPanel>().charactershopitems.Count;

        [Fact]
        public void HiringFromTheStaffShopPaysTheFeeAndTakesTheCardOff()
        {
            using var run = new GameRun();
            int st = Store(run, out var http, unlocked: false);
            run.LogIn("bob", "pw");
            // The returned panel is not needed here; the wait lets it fill its cards.
            Open<CharacterShopPanel>(PanelType.CharacterShopPanel);
            run.Do("wait 0.1");
            Assert.Equal(3, ShopCards());

            // Hiring card 2 leaves 2500 gold on client and server and removes that card, leaving
            // 2.
            run.Do("click CharacterShopItemBtn[2]/BuyBtn");
            Assert.Equal(2500, UserData.user.Gold);
            Assert.Equal(2500, (int)ServerStore(http, st)["User"]["Gold"]);
            Assert.Equal(2, ShopCards());
            Assert.DoesNotContain("收银员1", run.Player.Show("CharacterShopPanel"));

            // Refreshing brings back three cards; the output must not hold an exception from the
            // refresh.
            run.Do("click Panel1/RefreshCharacterShopBtn");
            Assert.Equal(3, ShopCards());
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void HiringAndTheWageAreRefusedWhenGoldIsShort()
        {
            using var run = new GameRun();
            int st = Store(run, out var http);
            // 40 gold is less than the 50 wage, so both the shop hire and the wage below are
            // refused.
            GameRun.Ask(http, "/storeSync?storeId=" + st + "&gold=40");
            run.LogIn("bob", "pw");
            Open<CharacterShopPanel>(PanelType.CharacterShopPanel);
            run.Do("wait 0.1");
            run.Do("click CharacterShopItemBtn[1]/BuyBtn");
            // The refused hire keeps all three cards.
            Assert.Equal(3, ShopCards());
            run.Do("click CharacterShopPanel/BG/BackBtn");

            // Opens the staff list from the bottom bar, then the pay dialog of the unlocked type.
            run.Do("click Down/CharacterBtn");
            run.Do("click " + ItemBtn);
            string printed = run.Do("click PayCharacterPanel/BG/PayBtn");
            Assert.Contains("支付失败，钱不够", printed);
            // A failed payment spawns no ShopEmployee.
            Assert.DoesNotContain("ShopEmployee", printed);
            var store = ServerStore(http, st);
            Assert.Equal(40, (int)store["User"]["Gold"]);
            // Gold stays 40, and no type is on duty on the server.
            Assert.Equal("0,0,0", (string)store["UseCharacterLevel"]);
        }

        [Fact]
        public void UnlockingTheEmployeeTypePaysItsPriceAndOffersItsWage()
        {
            using var run = new GameRun();
            int st = Store(run, out var http, unlocked: false);
            run.LogIn("bob", "pw");
            run.Do("click Down/CharacterBtn");
            // The locked row offers the unlock for 500.
            Assert.Contains("解锁 500", run.Player.Show(ItemBtn));
            run.Do("click " + ItemBtn);

            Assert.Contains("解锁成功~", run.Do("click UnLockCharacterPanel/BG/UnLockBtn"));
            Assert.Equal(2500, UserData.user.Gold);
            // Unlocking sets type 0 to level 1 on the server, and the row then shows Lv. 1.
            Assert.Equal("1,0,0", (string)ServerStore(http, st)["UnlockCharacterLevel"]);
            Assert.Contains("Lv. 1", run.Player.Show(ItemBtn));
            // The same row now opens the pay dialog, with a wage of 50 per day.
            run.Do("click " + ItemBtn);
            Assert.Contains("50/天", run.Player.Show("PayCharacterPanel"));
        }

        [Fact]
        public void PayingTheWageSpawnsTheEmployeeForOneShift()
        {
            using var run = new GameRun();
            int st = Store(run, out var http);
            run.LogIn("bob", "pw");
            run.Do("click Down/CharacterBtn");
            run.Do("click " + ItemBtn);
            // Paying spawns the employee and its follow button under GUI, takes 50 gold and marks
            // type 0 on duty at level 1.
            string printed = run.Do("click PayCharacterPanel/BG/PayBtn");
            Assert.Contains("支付工资成功~", printed);
            Assert.Contains("+ ShopEmployee", printed);
            Assert.Contains("+ GUI/FollowShopBtn", printed);
            Assert.Equal(2450, UserData.user.Gold);
            Assert.Equal("1,0,0", (string)ServerStore(http, st)["UseCharacterLevel"]);

            // Clicking the on-duty row opens WorkCharacterPanel, whose fill shows how far the
            // shift has run.
            run.Do("click " + ItemBtn);
            // 30 seconds of a shift of about 60 put the fill near 0.5; the range 0.4 to 0.6 allows
            // for frame timing.
            run.Do("wait 30");
            var work = IO.panelManager.GetPanelInfo(PanelType.WorkCharacterPanel).container.GetComponent<WorkCharacterPanel>();
            Assert.InRange(work.work.fillAmount, 0.4f, 0.6f);
            // At 61 seconds the shift ends: the employee is removed, the work panel closes and the
            // server clears the type's duty level.
            printed = run.Do("wait 31");
            Assert.Contains("- ShopEmployee", printed);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.WorkCharacterPanel));
            Assert.Equal("0,0,0", (string)ServerStore(http, st)["UseCharacterLevel"]);
        }

        [Fact]
        public void TheUpgradePanelPutsTheTypeOnDutyAtItsLevel()
        {
            using var run = new GameRun();
            int st = Store(run, out var http);
            run.LogIn("bob", "pw");
            run.Do("click Down/CharacterBtn");
            // InitPanel gets 0, 1 and the row's CharacterItemBtn, found once the staff list is
            // open.
            Open<UPCharacterPanel>(PanelType.UPCharacterPanel).InitPanel(0, 1, run.Player.Find(ItemBtn).GetComponent<CharacterItemBtn>());
            run.Do("wait 0.1");

            // Buying adds a panel1 child under the row, sets type 0 on duty at level 1 and closes
            // the panel.
            string printed = run.Do("click UPCharacterPanel/BG/BuyBtn");
            Assert.Contains("+ GUI/" + ItemBtn + "/panel1", printed);
            Assert.Equal("1,0,0", (string)ServerStore(http, st)["UseCharacterLevel"]);
            Assert.False(IO.panelManager.IsOpenPanel(PanelType.UPCharacterPanel));
        }

        [Fact]
        public void ARoleGoesToAnIdleEmployeeOnly()
        {
            using var run = new GameRun();
            int st = Store(run, out var http);
            run.LogIn("bob", "pw");
            var employee = UserData.userCharacterDict[0];
            Open<CharacterInformationPanel>(PanelType.CharacterInformationPanel).InitPanel(employee);
            run.Do("wait 0.1");

            // Making the employee manager spawns a StoreManager and records them as the server's
            // Manager.
            string printed = run.Do("click SetShopManagerBtn");
            Assert.Contains("设置成功", printed);
            Assert.Contains("+ StoreManager", printed);
            Assert.Equal(employee.Id, (int)ServerStore(http, st)["Manager"]["Id"]);
            // Once busy, every other role and dismissal is refused with the same message.
            foreach (string role in new[] { "SetDoorKeeperBtn", "GoContainerBtn", "ProcesserBtn", "DismissalBtn" })
                Assert.Contains("当前店员忙碌ing", run.Do("click CharacterInformationPanel/BG/" + role));
            // The refusals left DoorKeeper empty and the manager's State at 1.
            var store = ServerStore(http, st);
            Assert.Equal(JTokenType.Null, store["DoorKeeper"].Type);
            Assert.Equal(1, (int)store["Manager"]["State"]);
        }

        [Fact]
        public void StaffAreStationedAtAShelfAndCalledBack()
        {
            using var run = new GameRun();
            int st = Store(run, out var http);
            run.LogIn("bob", "pw");
            var employee = UserData.userCharacterDict[0];
            Open<CharacterInformationPanel>(PanelType.CharacterInformationPanel).InitPanel(employee);
            run.Do("wait 0.1");
            // Stationing spawns the employee and links them to the first container on the server.
            Assert.Contains("+ ShopEmployee", run.Do("click GoContainerBtn"));
            Assert.Equal(employee.Id, (int)ServerStore(http, st)["Containers"][0]["UserCharacter"]["Id"]);
            run.Do("click CharacterInformationPanel/BG/BackBtn");

            // The send panel is given the first container in UserData.containers.
            Open<CharacterSendPanel>(PanelType.CharacterSendPanel).InitPanel(UserData.containers.Values.First());
            run.Do("wait 0.1");
            // Removing despawns the employee and clears that container's UserCharacter on the
            // server.
            Assert.Contains("- ShopEmployee", run.Do("click Panel1/RemoveBtn"));
            Assert.Equal(JTokenType.Null, ServerStore(http, st)["Containers"][0]["UserCharacter"].Type);

            // The send button puts the same employee back on the container.
            run.Do("click CharacterSendBtn/SendBtn");
            Assert.Equal(employee.Id, (int)ServerStore(http, st)["Containers"][0]["UserCharacter"]["Id"]);
            // Clicking the floor-1 button spawns the stationed employee again.
            Assert.Contains("+ ShopEmployee", run.Do("click 1FBtn"));

            // First character of group 1 in characterDict, handed to the special-customer send
            // panel.
            var vip = UserData.characterDict[1][0];
            Open<SpecialCustomerSendPanel>(PanelType.SpecialCustomerSendPanel).InitPanel(vip);
            run.Do("wait 0.1");
            Assert.Contains("Name  \"店员1\"", run.Player.Show("SpecialCustomerSendPanel/ScrollView/Viewport/Content/CharacterSendBtn"));
            // The row's send button holds the very object passed in, not a copy.
            Assert.Same(vip, run.Player.Find("SpecialCustomerSendPanel/ScrollView/Viewport/Content/CharacterSendBtn").GetComponent<CharacterSendBtn>().specialcustomer);
        }

        [Fact]
        public void StaffHiredFromTheShopDoNotStandForTheLockedType()
        {
            using var run = new GameRun();
            int st = Store(run, out var http, unlocked: false);
            // Hires character 3 through the server while type 0 is still locked.
            GameRun.Ask(http, "/characterBuy?characterId=3&amount=1&storeId=" + st);
            run.LogIn("bob", "pw");
            run.Do("click Down/CharacterBtn");
            run.Do("wait 0.1");

            // userCharacterDict stays empty, and the row still offers the unlock for 500 with no
            // exception.
            Assert.Empty(UserData.userCharacterDict);
            Assert.Contains("解锁 500", run.Player.Show(ItemBtn));
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }
    }
}
