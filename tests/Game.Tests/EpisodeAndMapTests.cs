/*
 * Tests of the episode selector, the comic scenes and the level map. The constructor registers
 * BuildMap as the map scene's builder, so each LoadMap switch builds a brief window, five level
 * tiles and a LevelCheckStar, and counts the build in _mapLoads. Progress is kept in persistent
 * profile counts. Level_N holds that level's stars. An episode or comic count of 100 marks it
 * unlocked or seen. clickLocked records that the unlock pop-up has been shown. Dispose fails any
 * test in which the engine loop logged an exception.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.SceneManagement;
using Belmera.Game.Resources;
using Level;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EpisodeAndMapTests : GameTest, System.IDisposable
    {
        private const string MapScene = "1_Panel_Level_Restaurant";
        /// <summary>
        /// The two sprites are separate instances, so Assert.Same can tell a locked tile from an
        /// open one.
        /// </summary>
        private readonly Sprite _lockedSprite = Sprite.Create(null, new Rect(), Vector2.zero);
        private readonly Sprite _openSprite = Sprite.Create(null, new Rect(), Vector2.zero);
        /// <summary>
        /// Counts map builds; the cheat tests use it to tell whether the map was reloaded.
        /// </summary>
        private int _mapLoads;

        public EpisodeAndMapTests()
        {
            Spawn<EventManager>();
            EngineLoop.RegisterScene(MapScene, BuildMap);
        }

        public void Dispose() => Assert.Empty(EngineLoop.LoggedExceptions);

        [Fact]
        public void UnlockedEpisodeShowsTheUnlockPopUpAndItsFirstVisitPlaysTheComic()
        {
            // Episode_1 at 100 unlocks the episode. Because clickLocked is still 0, the pop-up
            // opens and clickLocked is then set to 1.
            Profile.SavePersistentResourceCount("Episode_1", 100);
            var episode = SpawnEpisode("Episode_1", MapScene);
            Run(0.5f);

            var popUp = Get<ClickLocked>(episode, "clickLocked");
            Assert.True(Get<GameObject>(popUp, "_window").activeSelf);
            Assert.Equal("Bonus levels unlocked!", Get<TextMeshProUGUI>(popUp, "textGoldLocked").text);
            Assert.False(Get<Image>(episode, "lockedEpisode").gameObject.activeSelf);
            Assert.Equal(1, Profile.GetPersistentResourceCount("clickLocked"));

            // The comic for this episode has not been seen, so the click is expected to lead to
            // the comic rather than the map scene.
            Click(episode.GetComponent<Button>());
            Run(1);

            Assert.Equal("Comics_1_Dublicate", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LockedEpisodeIgnoresClicksAndASeenComicLeadsToTheMapWithoutAnotherPopUp()
        {
            // With clickLocked at 1 no pop-up opens. Episode_5 has no count, so it stays locked.
            // With Comics_5_Dublicate at 100, the unlocked Episode_4 is expected to go straight to
            // its map scene.
            Profile.SavePersistentResourceCount("clickLocked", 1);
            Profile.SavePersistentResourceCount("Episode_4", 100);
            Profile.SavePersistentResourceCount("Comics_5_Dublicate", 100);
            var locked = SpawnEpisode("Episode_5", "5_Panel_Level_Restaurant");
            var unlocked = SpawnEpisode("Episode_4", "4_Panel_Level_Restaurant");
            Run(0.5f);

            Assert.True(Get<Image>(locked, "lockedEpisode").gameObject.activeSelf);
            Assert.False(Get<GameObject>(Get<ClickLocked>(unlocked, "clickLocked"), "_window").activeSelf);
            // The stub Button invokes onClick only while interactable, so a locked episode's click
            // leaves the starting scene, named Scene, active.
            Click(locked.GetComponent<Button>());
            Run(1);
            Assert.Equal("Scene", SceneManager.GetActiveScene().name);

            Click(unlocked.GetComponent<Button>());
            Run(1);

            Assert.Equal("4_Panel_Level_Restaurant", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ComicPagesForwardAndBackAndMarksItselfSeenAtTheLastLine()
        {
            EngineLoop.RegisterScene("Comics_1_Dublicate", BuildComic);
            SceneManager.LoadScene("Comics_1_Dublicate");
            Run(0.5f);
            var comic = Object.FindObjectOfType<ComicsManager>();
            var text = Get<TextMeshProUGUI>(comic, "textDialog");
            var play = Get<Button>(comic, "butPlayGame");
            Assert.Equal("Line 1", text.text);

            // A click on the comic itself moves forward one line, as the next button does; the
            // previous button moves back one line.
            comic.OnPointerClick(new PointerEventData());
            Assert.Equal("Line 2", text.text);
            Click(Get<Button>(comic, "butPreviousDialog"));
            Assert.Equal("Line 1", text.text);
            comic.OnPointerClick(new PointerEventData());
            Click(Get<Button>(comic, "butNextDialog"));
            Assert.Equal("Line 3", text.text);
            Assert.False(play.interactable);
            // On the last line, play is still disabled and the comic is not yet marked seen.
            Assert.Equal(0, Profile.GetPersistentResourceCount("Comics_1_Dublicate"));

            // One more click past the last line enables play and stores 100 for the comic.
            comic.OnPointerClick(new PointerEventData());

            Assert.True(play.interactable);
            Assert.Equal(100, Profile.GetPersistentResourceCount("Comics_1_Dublicate"));
        }

        [Fact]
        public void ComicPreviousStepsBackOneLineAfterItsButtonWasHiddenAndShownAgain()
        {
            EngineLoop.RegisterScene("Comics_1_Dublicate", BuildComic);
            SceneManager.LoadScene("Comics_1_Dublicate");
            Run(0.5f);
            var comic = Object.FindObjectOfType<ComicsManager>();
            var previous = Get<Button>(comic, "butPreviousDialog");
            comic.OnPointerClick(new PointerEventData());
            Click(previous);
            Click(previous);
            Assert.False(previous.gameObject.activeSelf);

            comic.OnPointerClick(new PointerEventData());
            comic.OnPointerClick(new PointerEventData());
            Click(previous);

            Assert.Equal("Line 2", Get<TextMeshProUGUI>(comic, "textDialog").text);
        }

        [Fact]
        public void MapShowsStarsOfPassedLevelsOpensTheFirstUnpassedLocksTheRestAndListsItsLevels()
        {
            var manager = SpawnMetaMapManager();
            // Levels 1 to 3 get 3, 1 and 2 stars; levels 4 and 5 get none.
            GiveStars(3, 1, 2);

            LoadMap();
            Run(2);

            var tiles = Tiles();
            // Each tile shows as many active stars as its level's count: 3, 1, 2, 0, 0. Tile 4 is
            // the first without stars and gets the open sprite and its number. Tile 5 keeps the
            // locked sprite, a disabled button and a hidden number.
            Assert.Equal(new[] { 3, 1, 2, 0, 0 }, tiles.Select(tile => Get<List<Image>>(tile, "listStar").Count(star => star.gameObject.activeSelf)));
            Assert.Same(_openSprite, tiles[3].GetComponent<Image>().sprite);
            Assert.Equal("4", Get<TextMeshProUGUI>(tiles[3], "textNumberLevel").text);
            Assert.Same(_lockedSprite, tiles[4].GetComponent<Image>().sprite);
            Assert.False(tiles[4].GetComponent<Button>().enabled);
            Assert.False(Get<TextMeshProUGUI>(tiles[4], "textNumberLevel").gameObject.activeSelf);
            Assert.NotNull(GameObject.Find("UpgradeRestaurant"));
            // The manager lists the levels in reverse tile order, from 5 down to 1.
            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, Get<List<MetaMapsLevel>>(manager, "listLevels").Select(tile => tile.number));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TileClickBriefsTheLevelAndStartHandsItsConfigOverAndSwitchesToItsSceneOnce(bool anotherTileBriefedFirst)
        {
            var manager = SpawnMetaMapManager();
            GiveStars(2);
            LoadMap();
            var switches = 0;
            // Only StartSwitch events are counted, so the two Start clicks below must add up to a
            // single switch.
            EventManager.Instance.AddEventListener<SceneSwitcherEvent>(switcherEvent => switches += switcherEvent.EventSubtype == SceneSwitcherEventType.StartSwitch ? 1 : 0);
            var brief = Object.FindObjectOfType<BriefManager>();
            var tile = Tiles()[1];
            // Briefing tile 1 and cancelling first checks that a later brief shows the new tile's
            // data.
            if (anotherTileBriefedFirst)
            {
                Click(Tiles()[0].GetComponent<Button>());
                Click(Get<Button>(brief, "cancel"));
            }

            Click(tile.GetComponent<Button>());

            Assert.True(Get<GameObject>(brief, "_window").activeSelf);
            Assert.Equal("Level 2", Get<TextMeshProUGUI>(brief, "nameBrief").text);
            Assert.Equal("Earn the money", Get<TextMeshProUGUI>(brief, "description").text);
            // Tile 2's moneyStar values are 100×2, 200×2 and 300×2, shown as 200, 400 and 600.
            Assert.Equal(new[] { "200", "400", "600" }, new[] { "textStar_1", "textStar_2", "textStar_3" }.Select(field => Get<TextMeshProUGUI>(brief, field).text));

            // Start is clicked twice. One switch to Level_2 is expected, and the tile's config is
            // expected to be handed to the manager.
            Click(brief.StartGame);
            Click(brief.StartGame);
            Run(1);

            Assert.Equal("Level_2", SceneManager.GetActiveScene().name);
            Assert.Equal(1, switches);
            Assert.Same(Get<TastySecretsLevelConfig>(tile, "config"), manager.GetConfig());
            Assert.Equal("Level_2", manager.CurrentRestaurant.ResourceLevel.name);
        }

        [Fact]
        public void StarOnEveryTileSwitchesToTheNextSceneAndUnlocksTheNextEpisode()
        {
            // Stars on all five tiles complete the episode, so loading the map switches to
            // Comics_2 and stores 100 for Episode_2.
            GiveStars(1, 2, 3, 1, 1);

            LoadMap();

            Assert.Equal("Comics_2", SceneManager.GetActiveScene().name);
            Assert.Equal(100, Profile.GetPersistentResourceCount("Episode_2"));
        }

        [Fact]
        public void EpisodeCompletionWaitsForEveryTileAndHappensOnlyOnce()
        {
            // With only four of five tiles starred, the map scene stays active.
            GiveStars(1, 1, 1, 1);
            LoadMap();
            Assert.Equal(MapScene, SceneManager.GetActiveScene().name);

            GiveStars(1, 1, 1, 1, 1);
            // On the second load all five tiles have stars, but Comics_2 is already 100. The map
            // stays and Episode_2 is left at 0.
            Profile.SavePersistentResourceCount("Comics_2", 100);
            LoadMap();

            Assert.Equal(MapScene, SceneManager.GetActiveScene().name);
            Assert.Equal(0, Profile.GetPersistentResourceCount("Episode_2"));
        }

        [Fact]
        public void CheatKeyGivesTheFirstUnplayedLevelThreeStarsAndReloadsTheMap()
        {
            // The cheat file exists only while Cheat is spawned and is deleted straight after. The
            // later key press is still expected to work, while the test without the file expects
            // nothing.
            var cheatFile = Path.Combine(Application.streamingAssetsPath, "BABU_Cheat.txt");
            File.WriteAllText(cheatFile, "");
            Spawn<Cheat>();
            File.Delete(cheatFile);
            GiveStars(3);
            LoadMap();

            EngineLoop.PressKey(KeyCode.Q);
            Run(1);

            // Level 1 has 3 stars, so the first unplayed level is Level_2, which gets 3. The map
            // is built a second time, and tile 3 is now open.
            Assert.Equal(3, Profile.GetPersistentResourceCount("Level_2"));
            Assert.Equal(2, _mapLoads);
            Assert.Same(_openSprite, Tiles()[2].GetComponent<Image>().sprite);
        }

        [Fact]
        public void CheatKeyDoesNothingWithoutTheCheatFile()
        {
            Spawn<Cheat>();
            LoadMap();

            EngineLoop.PressKey(KeyCode.Q);
            Run(1);

            Assert.Equal(0, Profile.GetPersistentResourceCount("Level_1"));
            // With no file, the key does nothing, and only LoadMap's build is counted.
            Assert.Equal(1, _mapLoads);
        }

        private static void Click(Button button) => button.OnPointerClick(new PointerEventData());

        /// <summary>
        /// The tiles come from LevelCheckStar's own list, in the build order 1 to 5.
        /// </summary>
        private static List<MetaMapsLevel> Tiles() => Get<List<MetaMapsLevel>>(Object.FindObjectOfType<LevelCheckStar>(), "listLevel");

        private static void GiveStars(params int[] stars)
        {
            // Level numbers start at 1 and index the array from 0; levels beyond the array's
            // length are left untouched.
            for (var level = 1; level <= stars.Length; level++)
            {
                Profile.SavePersistentResourceCount("Level_" + level, stars[level - 1]);
            }
        }

        private static void LoadMap()
        {
            // Goes through SceneSwitcher, the path whose StartSwitch events the tile test counts,
            // then lets one second pass for the map to be built.
            SceneSwitcher.Instance.SwitchScene(MapScene);
            Run(1);
        }

        /// <summary>
        /// Returns an inactive object, the starting state of the pop-up and brief windows.
        /// </summary>
        private static GameObject Hidden(string name)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            return gameObject;
        }

        private static Episode SpawnEpisode(string name, string mapScene)
        {
            var popUp = Spawn<ClickLocked>(("_window", Hidden("PopUp")), ("textGoldLocked", Add<TextMeshProUGUI>("PopUpText")));
            var episode = Spawn<Episode>(("nameSceneEpisode", mapScene), ("nameEpisode", Add<TextMeshProUGUI>("Name")),
                ("lockedEpisode", Add<Image>("Lock")), ("disableBackGroundEpisode", Add<Image>("Shade")), ("clickLocked", popUp));
            episode.name = name;
            // The stub Button ignores clicks while not interactable. The unlocked-episode clicks
            // only work if the episode's button has been made interactable by the time they
            // happen.
            episode.gameObject.AddComponent<Button>().interactable = false;
            return episode;
        }

        private static void BuildComic()
        {
            var lines = Enumerable.Range(1, 3).Select(line =>
            {
                var dialog = new DialogsToNextFrame();
                Set(dialog, "keyDialog", "comic_line_" + line);
                // Only the first of the three lines has isNextFrame set.
                Set(dialog, "isNextFrame", line == 1);
                return dialog;
            }).ToList();
            var play = Add<Button>("Play");
            play.interactable = false;
            Spawn<ComicsManager>(("textDialog", Add<TextMeshProUGUI>("Dialog")), ("butNextDialog", Add<Button>("Next")),
                ("butPreviousDialog", Add<Button>("Previous")), ("butPlayGame", play), ("listDialog", lines)).gameObject.AddComponent<Animator>();
        }

        private static MetaMapManager SpawnMetaMapManager()
        {
            var currentRestaurant = Add<MetaMapsLevel>("CurrentRestaurant");
            // The scene list holds only MapScene and the restaurant configs are empty;
            // CurrentRestaurant is then parented under the manager.
            var manager = Spawn<MetaMapManager>(("nameScene", new[] { MapScene }), ("listConfigRestaurant", new List<ConfigRestaurant>()), ("currentRestaurant", currentRestaurant));
            currentRestaurant.transform.SetParent(manager.transform);
            return manager;
        }

        private void BuildMap()
        {
            // Every build of the map scene is counted here before the brief window, the tiles and
            // LevelCheckStar are created.
            _mapLoads++;
            Spawn<BriefManager>(("_window", Hidden("BriefWindow")), ("backGround", Add<Image>("BriefBackground")), ("keyNameBrief", "brief_level"),
                ("nameBrief", Add<TextMeshProUGUI>("BriefName")), ("textStar_1", Add<TextMeshProUGUI>("Star1")), ("textStar_2", Add<TextMeshProUGUI>("Star2")),
                ("textStar_3", Add<TextMeshProUGUI>("Star3")), ("imageStar", new[] { Add<Image>("Goal") }), ("description", Add<TextMeshProUGUI>("Goal")),
                ("nameMoney", "brief_money"), ("start", Add<Button>("Start")), ("cancel", Add<Button>("Cancel")));
            // Each number from 1 to 5 is passed to BuildTile, so tile N reads Level_N.
            var tiles = Enumerable.Range(1, 5).Select(BuildTile).ToList();
            var upgrade = Add<Button>("UpgradeRestaurant");
            // The upgrade button starts hidden; the map test expects to find it by name after the
            // map has loaded.
            upgrade.gameObject.SetActive(false);
            Spawn<LevelCheckStar>(("butUpgrade", upgrade), ("gameObject", Hidden("UpgradeHint")), ("nameUnlockedEpisode", "Episode_2"),
                ("nameLoadingScene", "Comics_2"), ("listLevel", tiles), ("window", Add<Image>("Difficulty")));
        }

        private MetaMapsLevel BuildTile(int number)
        {
            // The tile stays inactive until all its fields are set and is activated only at the
            // end.
            var tile = Hidden("Level_" + number);
            tile.AddComponent<Image>();
            tile.AddComponent<Button>();
            var stars = Enumerable.Range(0, 3).Select(_ => Add<Image>("Star", tile.transform)).ToList();
            stars.ForEach(star => star.gameObject.SetActive(false));
            var resource = ScriptableObject.CreateInstance<Resource>();
            resource.name = "Level_" + number;
            var config = ScriptableObject.CreateInstance<TastySecretsLevelConfig>();
            config.goal = Goal.money;
            Set(config, "numberLevel", number);
            // Star thresholds scale with the level number; level 3, for example, gets 300, 600 and
            // 900.
            Set(config, "moneyStar", new[] { 100 * number, 200 * number, 300 * number });
            var level = tile.AddComponent<MetaMapsLevel>();
            Set(level, "textNumberLevel", Add<TextMeshProUGUI>("Number", tile.transform));
            Set(level, "resourceLevel", resource);
            Set(level, "config", config);
            Set(level, "listStar", stars);
            Set(level, "lockedSprite", _lockedSprite);
            // All three open sprites are the same instance, so any open tile compares Same with
            // _openSprite whatever its star count.
            Set(level, "listOpenSprite", new List<Sprite> { _openSprite, _openSprite, _openSprite });
            Set(level, "nameLoadingScene", "Level_" + number);
            tile.SetActive(true);
            return level;
        }
    }
}
