/*
 * Checks that a fresh run boots straight to the login panel, with empty account and password
 * inputs and a login button.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootOpensTheLoginScreen()
        {
            using var run = new GameRun();
            string screen = run.Player.Show("GUI");
            Assert.Contains("LoginPanel", screen);
            Assert.Contains("Account  [input: ]", screen);
            Assert.Contains("Password  [input: ]", screen);
            Assert.Contains("LoginBtn  [button]", screen);
        }
    }
}
