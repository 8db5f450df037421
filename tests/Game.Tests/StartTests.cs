/*
 * Boots the game with Start.Boot.Run and advances simulated time to check the splash sequence and
 * the switch to the main menu. The second test overwrites the splash config in StreamingAssets
 * with three timed entries. It restores the shipped text in finally, so the file is back to normal
 * even when an assertion fails.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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
            Assert.Equal("Level_1", MetaMapManager.Instance.CurrentRestaurant.ResourceLevel.name);
            Assert.NotNull(EngineLoop.CursorTexture);
            Assert.False(EngineLoop.QuitRequested);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AClickOnTheSplashShowsTheNextImageForItsFullTimeAndTheMainMenuLoadsOnce()
        {
            var config = Path.Combine(Application.streamingAssetsPath, "Splash", "config.csv");
            var shipped = File.ReadAllText(config);
            // Three semicolon-separated entries for the same logo, differing in their second
            // field.
            File.WriteAllText(config, "logo.png;2;false\nlogo.png;1.5;false\nlogo.png;0.8;false\n");
            try
            {
                Start.Boot.Run();
                var mainMenuLoads = 0;
                // Counts MainMenu loads to catch a second load after the click has moved the
                // sequence forward.
                EngineLoop.RegisterScene("MainMenu", () => mainMenuLoads++);
                Run(2);
                var splash = Object.FindObjectOfType<SplashManager>();
                var logo = Get<Image>(splash, "_logo");
                var first = logo.sprite;

                splash.ClickSplash();
                Run(0.5f);
                var second = logo.sprite;
                // The click switches to the next image straight away.
                Assert.NotSame(first, second);
                Run(1.3f);
                // The next image still shows 1.8 s after the click, 3.3 s in the splash is still
                // active, and by 5.3 s the main menu has loaded exactly once.
                Assert.Same(second, logo.sprite);
                Run(1.5f);
                Assert.Equal("Splash", SceneManager.GetActiveScene().name);
                Run(2);

                Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
                Assert.Equal(1, mainMenuLoads);
                Assert.Empty(EngineLoop.LoggedExceptions);
            }
            finally
            {
                File.WriteAllText(config, shipped);
            }
        }
    }
}
