using Xunit;

namespace Game.Tests
{
    public class MallTests
    {
        [Fact]
        public void LoggingInWithANickGoesThroughTheMapIntoTheMallsFirstFloor()
        {
            using var run = new GameRun();
            run.MakeAccount("bob", "pw", "Bob");
            string printed = run.LogIn("bob", "pw");

            Assert.Contains("+ GUI/MainPanel", printed);
            Assert.DoesNotContain("Exception", run.Output.ToString());
            Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.NotNull(Hotfix.IO.storeManager.GetStore(5));
        }
    }
}
