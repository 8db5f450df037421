using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void BootShowsTheSplashThenLoadsTheMainMenu()
        {
            Start.Boot.Run();
            Run(2);
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);

            Run(8);

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.False(EngineLoop.QuitRequested);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }
    }
}
