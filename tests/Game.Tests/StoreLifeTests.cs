/*
 * Plays out the live store in the running client: customers walking in, employees and taps selling
 * stock, and leaflets sending customers elsewhere. It also covers gold and rubbish on the floor,
 * stamina and diamonds, and the sync that writes client values back to the server. Each test
 * prepares an account and store on the server, logs in, then moves game time on with waits or
 * Until, which steps single frames. Customer, PathOf, InMyStore and Alone pick a customer and turn
 * it into a Player path so a tap can reach it. Expected numbers trace from a sale taking one unit
 * and dropping 15 gold, and from stamina counted out of 15.
 */
using System;
using System.Linq;
using System.Net.Http;
using Hotfix;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The store's life: customers and staff, leaflets, gold and rubbish, stamina and diamonds, the background sync.</summary>
    public class StoreLifeTests
    {
        /// <summary>
        /// Shared setup: a store in the given slot whose one stocked item starts at n units, as the
        /// checks on 8 show; its id comes back.
        /// </summary>
        static int Shop(HttpClient http, int slot, int n) => TradeTableTests.Shop(http, slot, n);

        /// <summary>
        /// The server's /store answer, to compare with what the client holds.
        /// </summary>
        static JToken Store(HttpClient http, int id) => GameRun.Ask(http, "/store?id=" + id);

        /// <summary>Runs frames until the condition holds (at most the given game seconds).</summary>
        static void Until(Func<bool> condition, float seconds)
        {
            // Counts 60 frames per game second, so 70 seconds allow up to 4200 frames. It stops as
            // soon as the condition holds, and the final Assert fails the test if time ran out.
            for (int i = 0; i < seconds * 60 && !condition(); i++) EngineLoop.Frame();
            Assert.True(condition());
        }

        /// <summary>The first customer (in the order they came) that the condition picks, once there is one.</summary>
        static CustomerCharacter Customer(Func<CustomerCharacter, bool> which, float seconds = 70)
        {
            // Waits for a match first, so First below never meets an empty set.
            Until(() => IO.playercharacterManager.customercharacters.Values.Any(which), seconds);
            return IO.playercharacterManager.customercharacters.Values.First(which);
        }

        /// <summary>The Player's path of a world object (customers share a name: Customer[2] …).</summary>
        static string PathOf(Component c) => EngineLoop.Walk(true).First(e => e.go == c.gameObject).path;

        static MainPanel Main => IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();

        /// <summary>
        /// Inside the store, counted as this account's, and not yet served.
        /// </summary>
        static bool InMyStore(CustomerCharacter c) => c.isEnterStore && c.isMyStore && !c.isBuy;

        /// <summary>No other customer stands at this one's point, so a tap there reaches this one only.</summary>
        static bool Alone(CustomerCharacter c) =>
            Physics2D.OverlapPointAll(c.transform.position, LayerMask.GetMask("Clickable")).Count(k => k.tag == "Customer") == 1;

        [Fact]
        public void CustomersComeIntoYourStoreAndYourEmployeeSellsToThemDroppingGold()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 8);
            // With type 0 unlocked and on duty at level 1, one employee serves customers.
            GameRun.Ask(http, "/unlockCharacter?storeId=" + id + "&characterType=0");
            GameRun.Ask(http, "/useCharacter?storeId=" + id + "&index=0&level=1");
            // A second account's store gives the other floor a store for the floor switch below.
            GameRun.Ask(run.MakeAccount("carl", "pw", "Carl"), "/createStore?name=C&buildingId=1&layer=1&slot=1&bigType=1");
            run.LogIn("bob", "pw");
            Assert.Single(IO.playercharacterManager.shopemployeecharacters);

            string seen = run.Do("wait 20");

            Assert.Contains("\"来了一位顾客想买东西\"", seen);
            Assert.Contains("\"顾客很开心\"", seen);
            // From 8 units, at most 6 left means the employee sold at least twice.
            Assert.True(UserData.userItemDict.Values.Single().Amount <= 6);
            Assert.True(UserData.user.Exp >= 10);
            var golds = EngineLoop.Roots.Where(r => r && r.name == "Gold").Select(r => r.GetComponent<Gold>()).ToList();
            Assert.True(golds.Count >= 2);
            // Every dropped gold piece is worth 15.
            Assert.All(golds, g => Assert.Equal(15, g.gold));
            // Stock is noted before leaving floor 1, so sales after coming back can be seen.
            int left = UserData.userItemDict.Values.Single().Amount;
            string away = run.Do("click 2FBtn") + run.Do("wait 20");   // Carl's store stands at the slot of Bob's
            Assert.DoesNotContain("\"来了一位顾客想买东西\"", away);
            run.Do("click 1FBtn");
            run.Do("wait 20");
            Assert.True(UserData.userItemDict.Values.Single().Amount < left);
        }

        [Fact]
        public void TappingACustomerInYourStoreSellsByHandForOneStaminaAndALevelUpStartsGuideSeven()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 8);
            // 98 exp leaves one sale's exp enough to reach level 2.
            GameRun.Ask(http, "/storeSync?storeId=" + id + "&userExp=98");
            run.LogIn("bob", "pw");
            var customer = Customer(InMyStore);

            string tapped = run.Do("tap " + PathOf(customer));

            // The hand sale costs one stamina: 15 to 14.
            Assert.Contains("\"体力值: 14/15\"", tapped);
            Assert.Contains("\"等级提升了\"", tapped);
            Assert.Contains("\"Lv.2\"", tapped);
            Assert.Equal(2, UserData.user.Level);
            // Reaching level 2 starts guide 7.
            Assert.Equal(7, UserData.guideId);
            // One unit sold: 8 - 1 = 7.
            Assert.Equal(7, UserData.userItemDict.Values.Single().Amount);
            Assert.True(customer.isBuy);
            // A served customer is dropped from MainPanel's customer list.
            Assert.DoesNotContain(customer, Main.customerList);
            Assert.Equal(15, EngineLoop.Roots.Single(r => r && r.name == "Gold").GetComponent<Gold>().gold);
            // The happy mark shows within 5 seconds.
            Until(() => customer.follow.endHappy.gameObject.activeInHierarchy, 5);
        }

        [Fact]
        public void TappedCustomersBuyEachKindInStock()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 0);
            // Stock is 0 from Shop, then the sync writes two items of 8 units each.
            GameRun.Ask(http, "/storeSync?storeId=" + id + "&userItems=" + Uri.EscapeDataString("[{\"Item\":{\"Id\":101},\"Amount\":8},{\"Item\":{\"Id\":102},\"Amount\":8}]"));
            run.LogIn("bob", "pw");

            // Alone keeps each tap on a single customer, so four taps make four sales.
            for (int i = 0; i < 4; i++) run.Do("tap " + PathOf(Customer(c => InMyStore(c) && Alone(c))));

            // 16 - 4 = 12 units are left, and each kind is under 8, so both kinds were sold.
            Assert.Equal(12, UserData.userItemDict.Values.Sum(v => v.Amount));
            Assert.All(UserData.userItemDict.Values, v => Assert.True(v.Amount < 8));
        }

        [Fact]
        public void AtTheLastLevelSalesAddExpAndKeepTheLevel()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 8);
            GameRun.Ask(http, "/unlockCharacter?storeId=" + id + "&characterType=0");
            GameRun.Ask(http, "/useCharacter?storeId=" + id + "&index=0&level=1");
            // Level 10 with 998 exp.
            GameRun.Ask(http, "/storeSync?storeId=" + id + "&userLevel=10&userExp=998");
            run.LogIn("bob", "pw");

            // Waits for the employee's first sale, so two sales come before the checks.
            Until(() => UserData.userItemDict.Values.Single().Amount < 8, 30);
            run.Do("tap " + PathOf(Customer(InMyStore)));

            Assert.Equal(10, UserData.user.Level);
            // 998 plus the exp of the two sales reaches at least 1008 while the level stays 10.
            Assert.True(UserData.user.Exp >= 1008);
            Assert.Contains("\"Lv.10\"", run.Player.Show("MainPanel"));
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void SwitchingFloorsKeepsOneOrderLoopAndOneCustomerLoop()
        {
            using var run = new GameRun();
            Shop(run.MakeAccount("bob", "pw", "Bob"), 1, 8);
            run.LogIn("bob", "pw");
            // 91 seconds build up a queue of orders before the floor switch.
            run.Do("wait 91");
            run.Do("click 2FBtn");
            run.Do("click 1FBtn");

            // characterId counts customers sent out, and reportList holds orders still waiting.
            // With 4 orders, 3 wait after 1 second; after 58 more, the customers sent plus those
            // waiting still make 4.
            int orders = Main.reportList.Count, served = Main.characterId;
            Assert.InRange(orders, 3, 5);
            run.Do("wait 1");
            Assert.Equal(orders - 1, Main.reportList.Count);   // one order comes out as a customer each second
            run.Do("wait 58");
            Assert.Equal(orders, Main.characterId - served + Main.reportList.Count);   // the next orders come 61 seconds after entering
        }

        [Fact]
        public void WithoutStockACustomerCannotBeServedAndLeavesAngry()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            // No stock, with an employee on duty.
            int id = Shop(http, 1, 0);
            GameRun.Ask(http, "/unlockCharacter?storeId=" + id + "&characterType=0");
            GameRun.Ask(http, "/useCharacter?storeId=" + id + "&index=0&level=1");
            run.LogIn("bob", "pw");
            var customer = Customer(InMyStore);

            string tapped = run.Do("tap " + PathOf(customer));

            Assert.Contains("\"货品不足\"", tapped);
            // No stamina is spent on a sale that cannot happen.
            Assert.DoesNotContain("体力值", tapped);
            Assert.False(customer.isBuy);
            // The customer leaves within 20 seconds with the angry mark, and the report shows
            // anger, never happiness.
            Until(() => customer.isEnd, 20);
            Assert.True(customer.follow.endAngry.gameObject.activeInHierarchy);
            Assert.Contains("\"顾客很生气\"", run.Player.Show("MainPanel/Report"));
            Assert.DoesNotContain("\"顾客很开心\"", run.Player.Show("MainPanel/Report"));
        }

        [Fact]
        public void ALeafletHandedToACustomerOfAnotherStoreBringsThemToYoursAndLeafletsComeBack()
        {
            using var run = new GameRun();
            // Ann's store in slot 3 has no stock; Bob's in slot 1 has 8.
            Shop(run.MakeAccount("ann", "pw", "Ann"), 3, 0);
            Shop(run.MakeAccount("bob", "pw", "Bob"), 1, 8);
            run.LogIn("bob", "pw");
            // A customer bound for Ann's slot who has not yet gone in.
            var customer = Customer(c => c.reportData.SlotIndex == 3 && !c.isEnterStore);

            string tapped = run.Do("tap " + PathOf(customer));

            // Leaflets drop from 10 to 9, a report line and a leaflet object appear, and the
            // customer agrees.
            Assert.Contains("\"9 / 10\"", tapped);
            Assert.Contains("\"发了一张传单出去\"", tapped);
            Assert.Contains("+ GUI/MainPanel/Report/ReportText  \"发了一张传单出去\"", tapped);
            Assert.Contains("+ leaflet", tapped);
            Assert.Contains("\"这个还挺好的，我去啦\"", tapped);
            // The target slot becomes Bob's slot 1, and the customer now counts as Bob's and as
            // brought by a leaflet.
            Assert.Equal(1, customer.reportData.SlotIndex);
            Assert.True(customer.isMyStore && customer.isFlyer);
            // A second tap on the same customer is refused and spends no leaflet.
            Assert.Contains("\"已经发过了,我不要了\"", run.Do("tap " + PathOf(customer)));
            Assert.Equal(9, UserData.user.Leaflets);
            Until(() => customer.isEnterStore, 15);
            // Leaflets come back to 10 within the next 10 seconds.
            Assert.Contains("\"10 / 10\"", run.Do("wait 10"));
        }

        [Fact]
        public void WithNoLeafletsLeftACustomerIsRefusedAndTheAdGivesFiveMore()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 8);
            // No leaflets at the start.
            GameRun.Ask(http, "/storeSync?storeId=" + id + "&leaflets=0");
            run.LogIn("bob", "pw");
            var customer = Customer(c => !c.isEnterStore);

            string tapped = run.Do("tap " + PathOf(customer));
            Assert.Contains("\"传单不够了\"", tapped);
            Assert.Contains("\"你在做什么?\"", tapped);
            Assert.Contains("\"要不要观看广告恢复5个传单？\"", run.Do("click MainPanel/Leaflets"));
            // The 0.2-second wait lets the ad reward arrive.
            string rewarded = run.Do("click TipsWindow/OkBtn") + run.Do("wait 0.2");

            Assert.Contains("\"传单+5\"", rewarded);
            // 0 + 5 = 5 of 10.
            Assert.Contains("\"5 / 10\"", rewarded);
            run.Do("click TipsWindow/OkBtn");
            // With leaflets in hand, the counter shows a hint instead of the ad offer.
            Assert.Contains("\"点击顾客，可以发放传单~\"", run.Do("click MainPanel/Leaflets"));
        }

        [Fact]
        public void TappingGoldCollectsItsValueAndTappingRubbishSweepsItForThreeStamina()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            Shop(http, 1, 8);
            run.LogIn("bob", "pw");
            // One hand sale drops a 15-gold piece and takes stamina to 14.
            run.Do("tap " + PathOf(Customer(InMyStore)));
            int gold = UserData.user.Gold;

            // Collecting adds 15, shows the new total and removes the gold object.
            string collected = run.Do("tap Gold");
            Assert.Equal(gold + 15, UserData.user.Gold);
            Assert.Contains("\"" + (gold + 15) + "\"", collected);
            Assert.Contains("- Gold", collected);
            Assert.Contains("\"+15\"", run.Do("wait 1"));

            // Rubbish is placed 2 units below the current store model.
            IO.rubbishManager.CreateRubbish(IO.storeManager.curmodel.transform.position + new Vector3(0, -2, 0));
            string swept = run.Do("tap Rubbish");

            // A sweep costs 3: 14 - 3 = 11.
            Assert.Contains("\"体力值: 11/15\"", swept);
            Assert.Contains("- Rubbish", swept);
            Assert.Equal("扫地", run.Player.Find("Rubbished").GetComponent<AudioSource>().clip.name);
            // Three more sweeps: 11 - 9 = 2.
            for (int i = 0; i < 3; i++)
            {
                IO.rubbishManager.CreateRubbish(IO.storeManager.curmodel.transform.position + new Vector3(0, -2, 0));
                run.Do("tap Rubbish");
            }
            IO.rubbishManager.CreateRubbish(IO.storeManager.curmodel.transform.position + new Vector3(0, -2, 0));
            Assert.Contains("\"体力值: 2/15\"", run.Player.Show("MainPanel"));
            // 2 is less than a sweep's 3, so it is refused and the rubbish stays.
            Assert.Contains("\"体力不够了\"", run.Do("tap Rubbish"));
            Assert.Contains("\"体力值: 2/15\"", run.Player.Show("MainPanel"));
            Assert.NotNull(run.Player.Find("Rubbish", true));
        }

        [Fact]
        public void DiamondsRefillStaminaTheAdGivesDiamondsAndStaminaComesBackByItself()
        {
            using var run = new GameRun();
            Shop(run.MakeAccount("bob", "pw", "Bob"), 1, 8);
            run.LogIn("bob", "pw");
            // Stamina starts full, so no refill is offered.
            Assert.Contains("\"当前体力值满了~\"", run.Do("click ActionSlider/ActionBtn"));
            Assert.Contains("\"体力值: 14/15\"", run.Do("tap " + PathOf(Customer(InMyStore))));
            // One point of stamina comes back within 8.2 seconds.
            Assert.Contains("\"体力值: 15/15\"", run.Do("wait 8.2"));
            Assert.Contains("\"体力值: 14/15\"", run.Do("tap " + PathOf(Customer(c => InMyStore(c) && Alone(c)))));
            run.Do("wait 4");

            // The refill costs 5 diamonds: 10 down to 5, with stamina back at 15.
            Assert.Contains("\"是否使用5个钻石恢复体力？\"", run.Do("click ActionSlider/ActionBtn"));
            string refilled = run.Do("click TipsWindow/OkBtn");
            Assert.Contains("\"体力值: 15/15\"", refilled);
            Assert.Contains("Money/Money  \"5\"", refilled);
            run.Do("wait 8");
            Assert.Contains("\"当前体力值满了~\"", run.Do("click ActionSlider/ActionBtn"));
            // The ad gives 10 diamonds: 5 + 10 = 15.
            Assert.Contains("\"是否看广告拿10钻石\"", run.Do("click UP/Money/MoneyBtn"));
            string rewarded = run.Do("click TipsWindow/OkBtn") + run.Do("wait 0.2");
            Assert.Contains("\"钻石+10\"", rewarded);
            Assert.Equal(15, UserData.user.Money);
        }

        [Fact]
        public void WithFewerThanFiveDiamondsStaminaIsNotRefilled()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 8);
            // 4 diamonds, one less than a refill costs.
            GameRun.Ask(http, "/storeSync?storeId=" + id + "&money=4");
            run.LogIn("bob", "pw");
            run.Do("tap " + PathOf(Customer(InMyStore)));
            run.Do("click ActionSlider/ActionBtn");

            string refused = run.Do("click TipsWindow/OkBtn");

            Assert.Contains("\"钻石不足~\"", refused);
            Assert.DoesNotContain("15/15", refused);
            // Refused: stamina is not refilled and the 4 diamonds stay.
            Assert.Equal(4, UserData.user.Money);
        }

        [Fact]
        public void EveryThreeSecondsTheServerGetsTheClientsStockGoldLeafletsAndExp()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 8);
            run.LogIn("bob", "pw");
            // Before the sync: one hand sale, its gold collected, and one leaflet handed out.
            run.Do("tap " + PathOf(Customer(InMyStore)));
            run.Do("tap Gold");
            // A customer outside any store who has not had a leaflet yet.
            run.Do("tap " + PathOf(Customer(c => !c.isEnterStore && !c.isFlyer)));
            run.Do("click 2FBtn");
            run.Do("click 1FBtn");

            // The sync runs every 3 seconds.
            run.Do("wait 3");

            var store = Store(http, id);
            Assert.Equal(UserData.user.Gold, (int)store["User"]["Gold"]);
            // 10 - 1 = 9 leaflets, 8 - 1 = 7 units in stock, and 15 earned from the one gold
            // piece.
            Assert.Equal(9, (int)store["User"]["Leaflets"]);
            Assert.Equal(5, (int)store["User"]["Exp"]);
            Assert.Equal(7, (int)store["UserItems"][0]["Amount"]);
            Assert.Equal(15, (int)GameRun.Ask(http, "/profit?storeId=" + id)["ToalEarn"]);
        }

        [Fact]
        public void LowStockWithLittleGoldGrantsThreeThousandAtTheSync()
        {
            using var run = new GameRun();
            var http = run.MakeAccount("bob", "pw", "Bob");
            int id = Shop(http, 1, 2);
            // 2 units count as low stock and 800 gold as little; after the sync, 800 + 3000 = 3800
            // on both sides.
            GameRun.Ask(http, "/storeSync?storeId=" + id + "&gold=800");
            run.LogIn("bob", "pw");

            run.Do("wait 3");

            Assert.Equal(3800, UserData.user.Gold);
            Assert.Equal(3800, (int)Store(http, id)["User"]["Gold"]);
        }
    }
}
