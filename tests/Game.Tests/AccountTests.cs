/*
 * Drives the game through the host's Player with text commands, as a user would, and checks the
 * lines each command prints (- for an object gone, + for a new one with what it shows, ~ for a
 * changed one), along with the server's state, the saved user.json and static data such as
 * UserData. Each test makes its own GameRun, which supplies the server address, log-in and account
 * helpers and the Player. Register posts straight to the server; MakeAccount hands back an
 * HttpClient that later requests reuse. Where no button in the game opens a panel, a test calls
 * the panel manager itself and then carries on with clicks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Hotfix;
using Xunit;

namespace Game.Tests
{
    /// <summary>Accounts: register, log in, continue, nickname, log out; the intro and the business choice.</summary>
    public class AccountTests
    {
        /// <summary>Test setup: an account registered straight on the server, without a nick.</summary>
        static void Register(GameRun run, string account, string password)
        {
            // The base address is the test server's, so the relative /register path below resolves
            // against it.
            var http = new HttpClient { BaseAddress = new Uri(run.ServerAddress) };
            // password2 is sent equal to password, the same pair the register panel's two password
            // fields give when they match.
            var form = new Dictionary<string, string> { ["username"] = account, ["password"] = password, ["password2"] = password };
            // The reply is ignored. The account is left without a nick, so logging in to it later
            // opens CreateUserPanel rather than the main panel.
            GameRun.Ask(http, "/register", new FormUrlEncodedContent(form));
        }

        /// <summary>A new account logged in, its nick made: the intro's page 1 played to its end.</summary>
        static void AtTheIntro(GameRun run)
        {
            Register(run, "ann", "pw");
            run.LogIn("ann", "pw");
            // The type command takes the longest leading words that name an input field as its
            // path, so BG/Name is the path and Ann the text.
            run.Do("type BG/Name Ann");
            run.Do("click BG/CreateBtn");
            // Ten seconds is 600 host frames, so page 1 of the intro has finished before the intro
            // tests start tapping.
            run.Do("wait 10");
        }

        static string SavedAccount(GameRun run)
        {
            // GAME_DATA must be set, since Path.Combine throws on null. A missing file reads as
            // the empty string, so asserting "" means nothing was saved.
            string file = Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA"), "user.json");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void RegisteringANewAccountLogsItInAndAsksForTheNickname()
        {
            using var run = new GameRun();
            // Later paths such as CheckPassword are unique tails of full paths under GUI, so
            // Player.Find needs no panel name for them.
            run.Do("click LoginPanel/RegisteredBtn");
            run.Do("type RegisteredPanel/Account zoe");
            run.Do("type RegisteredPanel/Password pw");
            run.Do("type CheckPassword pw");
            string printed = run.Do("click RegisteredPanel/RegisteredBtn");

            // Only the panel's own - line is expected, because PrintChanges skips a removed path
            // whose parent was removed as well.
            Assert.Contains("- GUI/RegisteredPanel", printed);
            Assert.Contains("+ GUI/CreateUserPanel/BG/CreateBtn", printed);
            Assert.NotEmpty(UserData.explistList);
            // Because the new account is saved, the restart below opens the continue panel and not
            // the login panel.
            Assert.Contains("\"account\":\"zoe\"", SavedAccount(run));
            run.Boot();
            Assert.Contains("LoginContinuePanel", run.Player.Show("GUI"));
        }

        [Fact]
        public void RegisterRefusalsShowTheServersReasonAndTheBackButtonsReturnToLogin()
        {
            using var run = new GameRun();
            run.MakeAccount("bob", "pw", "Bob");
            run.Do("click LoginPanel/RegisteredBtn");
            run.Do("type RegisteredPanel/Account bob");
            run.Do("type RegisteredPanel/Password a");
            run.Do("type CheckPassword b");
            // Different passwords give the mismatch tip. Describe puts two spaces before the
            // quoted text, so this matches the line of any path ending in Information, whether it
            // is printed with + or ~.
            Assert.Contains("Information  \"两次输入的密码不一致\"", run.Do("click RegisteredPanel/RegisteredBtn"));
            run.Do("type CheckPassword a");
            // With matching passwords, the name bob made above is refused as taken. Neither
            // refusal writes an account file.
            Assert.Contains("Information  \"用户名已存在\"", run.Do("click RegisteredPanel/RegisteredBtn"));
            Assert.Equal("", SavedAccount(run));

            // The register panel's LoginBtn returns to the login panel, and so does its BackBtn
            // below.
            Assert.Contains("+ GUI/LoginPanel", run.Do("click RegisteredPanel/LoginBtn"));
            run.Do("click LoginPanel/RegisteredBtn");
            string printed = run.Do("click RegisteredPanel/BackBtn");
            Assert.Contains("- GUI/RegisteredPanel", printed);
            Assert.Contains("+ GUI/LoginPanel", printed);
        }

        [Fact]
        public void RegisteredSuccessPanelReturnsToLoginAfterThreeSeconds()
        {
            using var run = new GameRun();
            run.Do("click LoginPanel/RegisteredBtn");
            // Nothing in the code opens it: the program's own call (RegisteredPanel.OnShowRegisteredSuccessPanel).
            IO.panelManager.GetPanelInfo(PanelType.RegisteredPanel).container.GetComponent<RegisteredPanel>().OnShowRegisteredSuccessPanel();
            // The host's wait counts 60 frames a second. 2.9 s is 174 frames plus the settling
            // ones, still short of the 180 frames of three seconds, so the login panel must not be
            // back yet.
            Assert.DoesNotContain("LoginPanel", run.Do("wait 2.9"));
            // 0.2 s adds 12 frames, which takes the total past 180, so the timed return happens
            // during this step.
            string printed = run.Do("wait 0.2");

            Assert.Contains("- GUI/RegisteredPanel", printed);
            Assert.Contains("- GUI/RegisteredSuccessPanel", printed);
            Assert.Contains("+ GUI/LoginPanel", printed);
        }

        [Fact]
        public void AWrongPasswordShowsTheLoginFailedWindowAndSavesNothing()
        {
            using var run = new GameRun();
            run.MakeAccount("bob", "pw", "Bob");
            string printed = run.LogIn("bob", "nope");

            // TipsWindow is new, so its title and its text both come as + lines with their quoted
            // texts: the failed log-in title and the wrong name-or-password reason.
            Assert.Contains("+ GUI/TipsWindow/Title  \"登录失败\"", printed);
            Assert.Contains("+ GUI/TipsWindow/Text  \"用户名或密码错误\"", printed);
            // A failed log-in leaves the login panel open, UserData.user null and no account file.
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.LoginPanel));
            Assert.Null(UserData.user);
            Assert.Equal("", SavedAccount(run));
        }

        [Fact]
        public void ASecondStartContinuesWithTheSavedAccount()
        {
            using var run = new GameRun();
            run.MakeAccount("bob", "pw", "Bob");
            run.LogIn("bob", "pw");
            // A second Boot plays a second launch of the game with the account saved by the log-in
            // above.
            run.Boot();

            Assert.Contains("LoginContinuePanel", run.Player.Show("GUI"));
            // Show lists the Name object and, indented under it, its child Text, whose text is the
            // saved nick.
            Assert.Contains("Text  \"Bob\"", run.Player.Show("GUI/LoginContinuePanel/Name"));
            // Continuing logs in with the saved account without any typing, and sets
            // UserData.user.
            string printed = run.Do("click LoginContinuePanel/LoginBtn");
            Assert.Contains("- GUI/LoginContinuePanel", printed);
            Assert.Contains("+ GUI/MainPanel", printed);
            Assert.Equal("Bob", UserData.user.Nick);
        }

        [Fact]
        public void ContinuesBackButtonForgetsTheSavedAccount()
        {
            using var run = new GameRun();
            run.MakeAccount("bob", "pw", "Bob");
            run.LogIn("bob", "pw");
            run.Boot();
            // BackBtn on the continue panel forgets the saved account, so the next Boot opens the
            // login panel instead.
            string printed = run.Do("click LoginContinuePanel/BackBtn");

            Assert.Contains("- GUI/LoginContinuePanel", printed);
            Assert.Contains("+ GUI/LoginPanel", printed);
            run.Boot();
            // Show prints only active objects, so a closed continue panel is absent from its text
            // even if the object still exists.
            Assert.DoesNotContain("LoginContinuePanel", run.Player.Show("GUI"));
            Assert.Contains("LoginPanel", run.Player.Show("GUI"));
        }

        [Fact]
        public void CreatingTheNicknameSetsItOnTheServerAndStartsTheIntro()
        {
            using var run = new GameRun();
            Register(run, "ann", "pw");
            // An account with no nick lands on CreateUserPanel after log-in, and its Name field
            // appears as a + line.
            Assert.Contains("+ GUI/CreateUserPanel/BG/Name", run.LogIn("ann", "pw"));
            // RandomBtn puts another text in the name field, which is printed as a ~ line for the
            // same path.
            Assert.Contains("~ GUI/CreateUserPanel/BG/Name", run.Do("click BG/RandomBtn"));
            run.Do("type BG/Name Ann");
            string printed = run.Do("click BG/CreateBtn");

            Assert.Contains("- GUI/CreateUserPanel", printed);
            Assert.Contains("+ GUI/StartAnimatorPanel", printed);
            // The nick reaches the saved account, and after a restart the continue panel shows it.
            Assert.Contains("\"nick\":\"Ann\"", SavedAccount(run));
            run.Boot();
            Assert.Contains("Text  \"Ann\"", run.Player.Show("GUI/LoginContinuePanel/Name"));
        }

        [Fact]
        public void ANicknameEmptyOrTakenIsRefusedWithATip()
        {
            using var run = new GameRun();
            run.MakeAccount("bob", "pw", "Bob");
            Register(run, "ann", "pw");
            run.LogIn("ann", "pw");
            // Bob is the nick of the account made above, so the server refuses it as taken.
            run.Do("type BG/Name Bob");
            Assert.Contains("+ GUI/TipsWindow/Text  \"昵称已被使用\"", run.Do("click BG/CreateBtn"));
            // OkBtn closes the tip, so the next tip prints as a + line again. If the tip were left
            // open, its text would print with ~ or not at all.
            run.Do("click TipsWindow/OkBtn");
            // The host's type command cannot set an empty text: with only the path word, its loop
            // starts at words.Length - 1 = 0 and never runs. So the field is cleared here
            // directly.
            IO.panelManager.GetPanelInfo(PanelType.CreateUserPanel).container.GetComponent<CreateUserPanel>().nameinput.text = "";
            // An empty name gets its own tip, and the panel stays open for another try.
            Assert.Contains("+ GUI/TipsWindow/Text  \"请输入名称\"", run.Do("click BG/CreateBtn"));
            Assert.True(IO.panelManager.IsOpenPanel(PanelType.CreateUserPanel));
        }

        [Fact]
        public void LoggingOutClearsTheGameAndTheNextLogInRunsCleanQuitEnds()
        {
            using var run = new GameRun();
            // The store is created on the server before the first log-in, using the client
            // MakeAccount returns.
            GameRun.Ask(run.MakeAccount("bob", "pw", "Bob"), "/createStore?name=Shop&buildingId=1&layer=0&slot=1&bigType=1");
            run.LogIn("bob", "pw");
            // Nothing in the code opens the user panel: the program's own call.
            IO.panelManager.OpenPanel(PanelType.UserPanel);
            // SetBtn brings up Panel4, which holds both the logout button and the quit button used
            // below.
            run.Do("click BG/SetBtn");
            string printed = run.Do("click Panel4/LogoutBtn");

            // Logging out closes the main panel and the user panel, clears UserData.user and saves
            // an empty account name.
            Assert.Contains("- GUI/MainPanel", printed);
            Assert.Contains("- GUI/UserPanel", printed);
            Assert.Contains("+ GUI/LoginPanel", printed);
            Assert.Null(UserData.user);
            Assert.Contains("\"account\":\"\"", SavedAccount(run));
            // The second session must start as fresh as the first: the guide's opening dialog is
            // back, the shop panel shows its default sprite, and no exception text appears in
            // anything printed since the run began.
            Assert.Contains("+ GUI/MainPanel", run.LogIn("bob", "pw"));
            Assert.Contains("快来租下一间店面", run.Player.Show("GuideDialogPanel/BG/Text"));
            IO.panelManager.OpenPanel(PanelType.ShopPanel);
            // The shop panel, opened by the program's own call, gets six frames plus settling
            // before its sprites are read.
            run.Do("wait 0.1");
            Assert.Contains("sprite=箱包默认@2x", run.Player.Show("ShopPanel/Panel1"));
            Assert.DoesNotContain("Exception", run.Output.ToString());

            IO.panelManager.OpenPanel(PanelType.UserPanel);
            run.Do("click BG/SetBtn");
            // Quitbtn asks the engine to quit, which Player.Quit reports through
            // EngineLoop.QuitRequested.
            run.Do("click Panel4/Quitbtn");
            Assert.True(run.Player.Quit);
        }

        [Fact]
        public void TheIntroWaitsForTheBusinessChoiceThenLoadsTheMall()
        {
            using var run = new GameRun();
            AtTheIntro(run);
            // The first tap moves past page 1. Within ten seconds the business choice opens.
            run.Do("tap StartAnimatorPanel");
            Assert.Contains("+ GUI/StartBusinessPanel/Btn1", run.Do("wait 10"));
            // While the choice is open, a tap changes nothing, so the command prints no lines at
            // all.
            Assert.Equal("", run.Do("tap StartAnimatorPanel"));
            Assert.Contains("- GUI/StartBusinessPanel", run.Do("click StartBusinessPanel/Btn1"));
            // Once a choice is made, a tap goes on to page 3.
            Assert.Contains("+ GUI/StartAnimatorPanel/3", run.Do("tap StartAnimatorPanel"));
            string page3 = run.Do("wait 20");
            // Choice 1 shows 3/2-1 and not 3/2. Removing \r makes the check work with Windows line
            // endings. The \n right after the path matches only a line for 3/2 itself with no
            // description, so the 3/2-1 line cannot match.
            Assert.Contains("+ GUI/StartAnimatorPanel/3/2-1", page3);
            Assert.DoesNotContain("+ GUI/StartAnimatorPanel/3/2\n", page3.Replace("\r", ""));
            // A last tap after page 3 closes the intro and opens the main panel.
            string printed = run.Do("tap StartAnimatorPanel");

            Assert.Contains("- GUI/StartAnimatorPanel", printed);
            Assert.Contains("+ GUI/MainPanel", printed);
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }

        [Fact]
        public void TheSecondBusinessChoiceShowsTheOtherThirdPage()
        {
            using var run = new GameRun();
            AtTheIntro(run);
            run.Do("tap StartAnimatorPanel");
            run.Do("wait 10");
            run.Do("click StartBusinessPanel/Btn2");
            run.Do("tap StartAnimatorPanel");
            string page3 = run.Do("wait 20");

            // Btn2 shows the other object, 3/2, as a line that ends right after its path, and
            // 3/2-1 never appears.
            Assert.Contains("+ GUI/StartAnimatorPanel/3/2\n", page3.Replace("\r", ""));
            Assert.DoesNotContain("3/2-1", page3);
        }

        [Fact]
        public void SelectWorkPanelsChoiceJumpsToTheLastPage()
        {
            using var run = new GameRun();
            AtTheIntro(run);
            // Nothing in the code opens it: the program's own call, on page 1.
            IO.panelManager.OpenPanel(PanelType.SelectWorkPanel);
            // PioneerBtn closes the panel and jumps straight to page 3, setting the intro's
            // selectId to 2.
            string printed = run.Do("click BG/PioneerBtn");
            Assert.Contains("- GUI/SelectWorkPanel", printed);
            Assert.Contains("+ GUI/StartAnimatorPanel/3", printed);
            Assert.Equal(2, IO.panelManager.GetPanelInfo(PanelType.StartAnimatorPanel).container.GetComponent<StartAnimatorPanel>().selectId);
            run.Do("tap StartAnimatorPanel");
            run.Do("wait 20");

            Assert.Contains("+ GUI/MainPanel", run.Do("tap StartAnimatorPanel"));
        }

        [Fact]
        public void InheritancePanelsOperatingButtonLoadsTheMapAndTheMall()
        {
            using var run = new GameRun();
            AtTheIntro(run);
            // Nothing in the code opens it: the program's own call, in the intro.
            IO.panelManager.OpenPanel(PanelType.InheritancePanel);
            // OperatingBtn goes straight on to the main panel, and no exception may be printed on
            // the way.
            string printed = run.Do("click InheritancePanel/OperatingBtn");

            Assert.Contains("- GUI/InheritancePanel", printed);
            Assert.Contains("+ GUI/MainPanel", printed);
            Assert.DoesNotContain("Exception", run.Output.ToString());
        }
    }
}
