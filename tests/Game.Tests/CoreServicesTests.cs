/*
 * Tests for the profile store and the scene switcher. The first test writes a level result and a
 * resource count through Profile, resets the engine loop, and expects a freshly loaded active
 * profile to return those values, with a .profile file under ProfilesPath. The second test
 * switches scenes while a Preloader is on screen and follows its progress image until the
 * registered scene builder has run.
 */
using System.IO;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CoreServicesTests : GameTest
    {
        [Fact]
        public void SavedProfileIsReadBackWithItsResultsAndResources()
        {
            Profile.GetLevelResult("Level_1").StarsCount = 2;
            Profile.SavePersistentResourceCount("money", 150);

            // The profile is read only after this reset, so the values asserted below are expected
            // to survive it.
            EngineLoop.Reset();

            var loaded = ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>();
            Assert.Equal("", loaded.PlayerName);
            Assert.Equal(2, loaded.GetLevelResult("Level_1").StarsCount);
            Assert.Equal(150, loaded.GetPersistentResourceCount("money"));
            Assert.True(File.Exists(Path.Combine(ProfileManager.ProfilesPath, ".profile")));
        }

        [Fact]
        public void SceneSwitchShowsThePreloaderAndItsProgressUntilTheNewSceneIsIn()
        {
            Spawn<EventManager>();
            var progress = Add<Image>("Progress");
            var preloader = Spawn<Preloader>(("progress", progress));
            progress.transform.SetParent(preloader.transform);
            var loaded = false;
            EngineLoop.RegisterScene("Next", () => loaded = true);

            SceneSwitcher.Instance.SwitchScene("Next");
            Assert.True(preloader.gameObject.activeSelf);
            Assert.Equal(0f, progress.fillAmount);
            EngineLoop.Step();
            // A single step already moves the fill past 0.4. A full fill and a hidden preloader
            // are expected only after the further 1.5 seconds below.
            Assert.True(progress.fillAmount > 0.4f);

            Run(1.5f);

            Assert.True(loaded);
            Assert.Equal("Next", SceneManager.GetActiveScene().name);
            Assert.True(progress.fillAmount >= 1f);
            Assert.False(preloader.gameObject.activeSelf);
        }
    }
}
