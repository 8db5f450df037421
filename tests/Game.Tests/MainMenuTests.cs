/*
 * Checks the main menu's windows and the profile-driven UI: the window stack and its open
 * animation, creating, switching, deleting and recovering profiles, difficulty and options, the
 * tutorial panel, soundtrack and wallpaper copies saved to Documents, the guest, walkthrough and
 * recipe pages, the camera and quit, and cursor and sound feedback. Windows are built by
 * MakeWindow around an inactive panel stored in _window, which Panel reads back to see whether a
 * window is shown. SavedProfile reads the active profile through a second, inactive
 * ProfileManager, so asserts on it check what was persisted rather than what is held in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using GameCursor;
using Level;
using Main;
using Profile;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MainMenuTests : GameTest
    {
        /// <summary>
        /// Saved soundtrack and wallpaper copies are expected in this folder, and the confirmation
        /// text must name it.
        /// </summary>
        private static readonly string DocumentsGameFolder = Path.Combine(Home, "Documents", "Game");

        /// <summary>
        /// CursorManager receives these two textures, and tests compare EngineLoop.CursorTexture
        /// with them by reference.
        /// </summary>
        private readonly Texture2D _normalCursor = new Texture2D(32, 32);
        private readonly Texture2D _activeCursor = new Texture2D(32, 32);
        /// <summary>
        /// Walkthrough level buttons use these two sprites for open and locked levels, and the
        /// tests compare them by reference.
        /// </summary>
        private readonly Sprite _openSprite = NewSprite();
        private readonly Sprite _lockedSprite = NewSprite();

        /// <summary>
        /// xUnit creates a new instance for every test, so this setup runs before each one.
        /// </summary>
        public MainMenuTests()
        {
            // A player's home has a Documents folder; without one .NET names no documents folder.
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Add<EventManager>("EventManager");
            Spawn<CursorManager>(("_normalCursor", _normalCursor), ("_activeCursor", _activeCursor));
        }

        [Fact]
        public void WindowGrowsOpenAndClosingItRestoresThePreviousWindowFromTheStack()
        {
            var below = MakeWindow<ProfileErrorWindow>(("_text", Text()));
            var above = MakeWindow<SoundtrackConfirmation>();

            below.Show();
            EngineLoop.Step();
            // After one frame the panel is partway through its open animation, so its scale lies
            // strictly between 0 and 1; 0.2 s later it is at full scale.
            Assert.InRange(Panel(below).transform.localScale.x, 0.01f, 0.99f);
            Run(0.2f);
            Assert.True(Panel(below).activeSelf);
            Assert.Equal(Vector3.one, Panel(below).transform.localScale);

            above.Show();
            Run(0.2f);
            // Opening a second window hides the one below instead of stacking both on screen.
            Assert.False(Panel(below).activeSelf);
            Assert.True(Panel(above).activeSelf);

            above.Close();
            Run(0.2f);
            Assert.False(Panel(above).activeSelf);
            Assert.True(Panel(below).activeSelf);
            // Closing the top window brings the one below back at full scale and makes it the
            // current window again.
            Assert.Equal(Vector3.one, Panel(below).transform.localScale);
            Assert.Same(below, Window.CurrentWindow);
        }

        [Fact]
        public void ARepeatedShowKeepsTheTopWindowOpenAndARepeatedCloseRestoresOnlyTheWindowBelow()
        {
            var first = MakeWindow<Window>();
            var second = MakeWindow<Window>();
            var third = MakeWindow<Window>();
            first.Show();
            second.Show();
            third.Show();
            Run(0.2f);

            // Showing the window that is already on top must leave it open.
            third.Show();
            Run(0.2f);
            Assert.True(Panel(third).activeSelf);

            // The second Close must not pop another window: afterwards only the second window is
            // shown and the first stays hidden.
            third.Close();
            third.Close();
            Run(0.2f);
            Assert.False(Panel(third).activeSelf);
            Assert.False(Panel(first).activeSelf);
            Assert.True(Panel(second).activeSelf);
            second.Close();
            Run(0.2f);
            Assert.Same(first, Window.CurrentWindow);
        }

        [Fact]
        public void NewPlayerWindowRefusesBlankOrTakenNamesNamesTheFirstProfileThenCreatesAnotherAndOpensDifficulty()
        {
            var greeting = PlayerNameLabel();
            var difficulty = DifficultyWindow();
            var input = Add<TMP_InputField>("Name");
            var ok = Add<Button>("Ok");
            var cancel = Add<Button>("Cancel");
            var newPlayer = MakeWindow<NewPlayerWindow>(("_inputField", input), ("_okButton", ok), ("_cancelButton", cancel), ("difficulty", difficulty));
            ok.onClick.AddListener(newPlayer.CreatePlayer);

            Run(1);
            Assert.True(Panel(newPlayer).activeSelf);
            // With no profile saved yet the input starts with a default name, and cancel is
            // disabled because there is no profile to fall back to.
            Assert.Equal("Player", input.text);
            Assert.False(cancel.interactable);
            // A name of only whitespace is refused, so no profile is created.
            Enter(newPlayer, input, " ");
            Click(ok);
            Assert.Empty(ProfileManager.Instance.GetProfileNames());

            Enter(newPlayer, input, "Anna");
            Click(ok);
            Run(0.5f);
            Assert.Equal("Hello, Anna!", greeting.text);
            Assert.Equal("Anna", SavedProfile().PlayerName);
            // A new profile starts with the tutorial resource at 1, and creating the profile moves
            // on to the difficulty window.
            Assert.Equal(1f, SavedProfile().GetPersistentResourceCount("tutorial"));
            Assert.False(Panel(newPlayer).activeSelf);
            Assert.True(Panel(difficulty).activeSelf);

            newPlayer.Show();
            // Once a profile exists, cancel becomes available.
            Assert.True(cancel.interactable);
            // An upper-cased copy of an existing name disables OK, so the check for taken names
            // ignores case.
            Enter(newPlayer, input, "ANNA");
            Assert.False(ok.interactable);
            Enter(newPlayer, input, "Ben");
            Click(ok);
            Assert.Equal(new[] { "Anna", "Ben" }, ProfileManager.Instance.GetProfileNames());
            Assert.Equal("Hello, Ben!", greeting.text);
        }

        [Fact]
        public void DifficultyApplySavesTheModeAndResourceAndMapTilesTakeTheMatchingConfigs()
        {
            var difficulty = DifficultyWindow();
            var normalConfig = ScriptableObject.CreateInstance<TastySecretsLevelConfig>();
            var easyConfig = ScriptableObject.CreateInstance<TastySecretsLevelConfig>();
            var tile = Activate<MetaMapsLevel>(Inactive("Tile", typeof(Image), typeof(Button)), ("resourceLevel", NamedResource("Level1")), ("config", normalConfig), ("config_Easy", easyConfig), ("textNumberLevel", Text()), ("listStar", new List<Image>()));

            difficulty.Show();
            Run(0.2f);
            // Showing the window selects easy, and Apply with easy saves difficulty 0 and gives
            // the map tile its config_Easy config.
            Assert.True(Get<Toggle>(difficulty, "_easyTogggle").isOn);
            difficulty.Apply();
            Assert.Equal(0, SavedProfile().GameModeDifficulty);
            Assert.Same(easyConfig, Get<TastySecretsLevelConfig>(tile, "temp_config"));

            // The two toggles share a ToggleGroup, so turning normal on turns easy off. Apply then
            // saves mode 1 and sets the difficulty resource to 1.
            Get<Toggle>(difficulty, "_normalTogggle").isOn = true;
            difficulty.CheckToggle();
            difficulty.Apply();
            Assert.False(Get<Toggle>(difficulty, "_easyTogggle").isOn);
            Assert.Equal(1, SavedProfile().GameModeDifficulty);
            Assert.Equal(1f, SavedProfile().GetPersistentResourceCount("difficulty"));
            Assert.Same(normalConfig, Get<TastySecretsLevelConfig>(tile, "temp_config"));
        }

        [Fact]
        public void ProfilesSwitchAppliesTheChosenProfilesVolumesAndCursorAndTheLastProfileCannotBeDeleted()
        {
            // The first profile gets non-default volumes and the system cursor; the second, left
            // active, keeps the defaults.
            ProfileManager.Instance.SetActiveProfile<TastySecretsPlayerProfile>("Anna");
            Profile.SoundVolume = 0.2f;
            Profile.MusicVolume = 0.3f;
            Profile.SystemCursor = true;
            ProfileManager.Instance.SetActiveProfile<TastySecretsPlayerProfile>("Ben");
            var music = Clip("Music");
            AudioManager.Instance.PlayMusic(music, MusicSwitchType.Immediate, 1f);
            var greeting = PlayerNameLabel();
            var group = Spawn<ToggleGroup>();
            var rows = new[] { ProfileRow(group), ProfileRow(group), ProfileRow(group) };
            var delete = Add<Button>("Delete");
            var profiles = MakeWindow<Profiles>(("_playerStrings", rows), ("_addPlayer", Add<Button>("Add")), ("_deletePlayer", delete), ("_toggleGroup", group));

            profiles.Show();
            Run(0.2f);
            Assert.Equal(new[] { "Anna", "Ben" }, rows.Take(2).Select(row => row.GetComponentInChildren<TextMeshProUGUI>().text));
            Assert.True(rows[1].GetComponent<Toggle>().isOn);
            // With two profiles and three rows, the spare row is hidden and the active profile's
            // row is the one switched on.
            Assert.False(rows[2].activeSelf);
            Assert.Same(_normalCursor, EngineLoop.CursorTexture);

            rows[0].GetComponent<Toggle>().isOn = true;
            profiles.ChangeSelectedPlayer();
            Run(0.2f);
            Assert.Equal("Hello, Anna!", greeting.text);
            // A freshly played click sound shows the sound volume of the profile just chosen.
            Assert.Equal(0.2f, AudioManager.Instance.PlaySound(null, Sound(Clip("Click"))).volume);
            Assert.Equal(0.3f, VolumeOf(music));
            // That profile uses the system cursor, so no custom cursor texture is set.
            Assert.Null(EngineLoop.CursorTexture);

            profiles.Show();
            // Delete is available while two profiles exist; once one is left, it is disabled.
            Assert.True(delete.interactable);
            profiles.DeleteSelectedPlayer();
            Assert.Equal(new[] { "Ben" }, ProfileManager.Instance.GetProfileNames());
            Assert.Equal("Hello, Ben!", greeting.text);
            Assert.False(delete.interactable);
        }

        [Fact]
        public void ProfileErrorWindowShowsTheCorruptedProfilesNameAndPlayGoesOnWithAFreshProfile()
        {
            var text = Text();
            var window = MakeWindow<ProfileErrorWindow>(("_text", text), ("_textKey", "profile_corrupted"));
            // The profile file holds text that cannot be read as a profile, so loading it must go
            // down the damaged-profile path.
            File.WriteAllText(Path.Combine(ProfileManager.ProfilesPath, "Carl.profile"), "not a profile");

            ProfileManager.Instance.SetActiveProfile<TastySecretsPlayerProfile>("Carl");
            Run(0.5f);

            Assert.Equal("The profile Carl is damaged and was replaced by a new one.", text.text);
            Assert.True(Panel(window).activeSelf);
            // Once the error has been handled, the active profile is a fresh one with an empty
            // name and is no longer flagged as damaged.
            Assert.False(ProfileManager.CurrentProfileCorrupted);
            Assert.Equal("", Profile.PlayerName);
        }

        [Fact]
        public void OptionsSaveEachChangeAtOnceAndDiscardRestoresTheProfile()
        {
            Add<ScreensizeManager>("ScreensizeManager");
            Run(0.2f);
            var music = Clip("Music");
            AudioManager.Instance.PlayMusic(music, MusicSwitchType.Immediate, 1f);
            var fullscreen = Spawn<Toggle>();
            var tutorial = Spawn<Toggle>();
            var cursor = Spawn<Toggle>();
            var options = MakeWindow<Options>(("_soundSlider", Spawn<Slider>()), ("_musicSlider", Spawn<Slider>()), ("_fullscreenToggle", fullscreen), ("_tutorialToggle", tutorial), ("_cursorToggle", cursor));

            options.Show();
            Run(0.2f);
            // The defaults are fullscreen on, the cursor toggle on and the tutorial toggle off.
            Assert.True(fullscreen.isOn && cursor.isOn && !tutorial.isOn);
            options.OnSoundChange(0.3f);
            options.OnMusicChange(0.4f);
            fullscreen.isOn = false;
            options.OnFullscreenChange();
            tutorial.isOn = true;
            options.OnTutorialChange();
            // The cursor toggle is the inverse of SystemCursor: switching it off saves
            // SystemCursor as true and clears the cursor texture.
            cursor.isOn = false;
            options.OnCursorChange();
            Run(0.1f);
            var saved = SavedProfile();
            // Each handler saves the profile right away, so the saved file holds all five changes
            // without any save call.
            Assert.Equal((0.3f, 0.4f, false, true, 1f), (saved.SoundVolume, saved.MusicVolume, saved.Fullscreen, saved.SystemCursor, saved.GetPersistentResourceCount("tutorial")));
            Assert.Equal(0.4f, VolumeOf(music));
            Assert.False(Screen.fullScreen);
            Assert.Null(EngineLoop.CursorTexture);

            // Discard puts every setting back to its default (1, 1, fullscreen, no system cursor,
            // tutorial 0), applies them again and closes the window.
            options.Discard();
            Run(0.2f);
            saved = SavedProfile();
            Assert.Equal((1f, 1f, true, false, 0f), (saved.SoundVolume, saved.MusicVolume, saved.Fullscreen, saved.SystemCursor, saved.GetPersistentResourceCount("tutorial")));
            Assert.Equal(1f, VolumeOf(music));
            Assert.True(Screen.fullScreen);
            Assert.Same(_normalCursor, EngineLoop.CursorTexture);
            Assert.False(Panel(options).activeSelf);

            // These changes are followed by no save or discard, and the restart below checks that
            // they were stored anyway.
            options.OnSoundChange(0.25f);
            options.OnMusicChange(0.5f);
            EngineLoop.Reset();
            // The next run loads the saved profile first, as the profile type's initialisation does.
            ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
            Start.Boot.Run();
            Assert.Equal(0.25f, AudioManager.Instance.PlaySound(null, Sound(Clip("Click"))).volume);
            AudioManager.Instance.PlayMusic(music, MusicSwitchType.Immediate, 1f);
            Assert.Equal(0.5f, VolumeOf(music));
        }

        [Fact]
        public void PanelTutorialCompleteFlipsTheTutorialFlagAndReloadsTheScene()
        {
            var loads = 0;
            // Each load of the current scene increments the counter, so the reload can be counted.
            EngineLoop.RegisterScene(SceneManager.GetActiveScene().name, () => loads++);
            Profile.SavePersistentResourceCount("tutorial", 1);
            var tutorial = Spawn<Toggle>();
            var options = MakeWindow<Options>(("_tutorialToggle", tutorial));
            // Initilization reads the tutorial resource that is set to 1 just above into the
            // toggle.
            options.Initilization();
            var panel = MakeWindow<PanelTutorialComplete>(("option", options));

            Spawn<ClickToTutor>(("_panelTutorialComplete", panel)).OnPointerClick(new PointerEventData());
            Run(0.2f);
            Assert.True(Panel(panel).activeSelf);
            panel.SelectClose();
            // Closing the panel switches the tutorial off, both in the saved profile and on the
            // options toggle.
            Assert.Equal(0f, SavedProfile().GetPersistentResourceCount("tutorial"));
            Assert.False(tutorial.isOn);

            panel.OnSelect();
            Run(0.5f);
            // The scene has been reloaded exactly once, and the panel was destroyed along with it.
            Assert.Equal(1, loads);
            Assert.True(panel == null);
        }

        [Fact]
        public void SoundtracksPlayAndPauseATrackAndSaveACopyToTheDocumentsFolder()
        {
            var mainTrack = Clip("Main");
            var track = Clip("Track1");
            var pause = NewSprite();
            var button = Activate<Button>(Inactive("PlayPause", typeof(Image)));
            var text = Text();
            var soundtracks = MakeWindow<Soundtracks>(("_mainTrack", mainTrack), ("_tracks", new[] { track }), ("_playPauseButtons", new[] { button }), ("_trackNames", new[] { "Track1.wav" }));
            var confirmation = MakeWindow<SoundtrackConfirmation>(("_soundtracks", soundtracks), ("_text", text), ("_localeKey", "save_to_documents"));
            Set(soundtracks, "_confirmationWindow", confirmation);
            var pauseState = Get<object>(soundtracks, "_pauseSpriteState");
            Set(pauseState, "NormalSprite", pause);
            // Get returns the field's value, and for a value type that is a boxed copy, so the
            // changed copy must be written back for the new sprite to take effect.
            Set(soundtracks, "_pauseSpriteState", pauseState);

            soundtracks.Show();
            soundtracks.PlayPause(0);
            Run(1.5f);
            // After the 1.5 s switch the track plays at full volume and its button shows the pause
            // sprite; pressing again goes back to the main track and clears the sprite.
            Assert.Equal(1f, VolumeOf(track));
            Assert.Same(pause, button.image.sprite);
            soundtracks.PlayPause(0);
            Run(1.5f);
            Assert.Equal(1f, VolumeOf(mainTrack));
            Assert.Null(button.image.sprite);

            soundtracks.SaveTrack(0);
            Run(0.2f);
            Assert.Equal("A copy will be saved to " + DocumentsGameFolder, text.text);
            // OK on the confirmation writes the track under the track name given in _trackNames.
            confirmation.Ok();
            Assert.True(File.Exists(Path.Combine(DocumentsGameFolder, "Track1.wav")));
        }

        [Fact]
        public void WallpapersShowTheStreamingAssetsImagesAndSaveACopyToTheDocumentsFolder()
        {
            var image = Add<Image>("Wallpaper");
            var text = Text();
            var wallpapers = MakeWindow<Wallpapers>(("_image", image));
            var confirmation = MakeWindow<WallpaperConfirmation>(("_wallpapers", wallpapers), ("_text", text), ("_localeKey", "save_to_documents"));
            Set(wallpapers, "_confirmationWindow", confirmation);

            // The wallpapers get 0.2 s to load before the window is shown.
            Run(0.2f);
            wallpapers.Show();
            // Scrolling by 1 moves to the next image, whose sprite is 64 pixels wide.
            wallpapers.Scroll(1);
            Assert.Equal(64f, image.sprite.rect.width);

            wallpapers.SaveWallpaper();
            Run(0.2f);
            Assert.Equal("A copy will be saved to " + DocumentsGameFolder, text.text);
            confirmation.Ok();
            Assert.True(File.Exists(Path.Combine(DocumentsGameFolder, "wallpaper.jpg")));
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void GuestPanelStepsThroughTheGuestCardsAndWrapsAtBothEnds()
        {
            var sprites = new[] { NewSprite(), NewSprite(), NewSprite() };
            var guests = sprites.Select(sprite =>
            {
                var guest = new UniqueClient();
                Set(guest, "client", sprite);
                return guest;
            }).ToList();
            var image = Add<Image>("Guest");
            var panel = MakeWindow<GuestPanel>(("client", image), ("uniqueClient", Text()), ("nameUniqueClient", Text()), ("listUniqueClient", guests));

            panel.Show();
            Run(0.2f);
            Assert.Same(sprites[0], image.sprite);
            // The panel starts on card 0. Stepping back wraps to card 2, forward from 2 wraps to
            // 0, and forward again gives card 1.
            panel.NextToBackClient(-1);
            Assert.Same(sprites[2], image.sprite);
            panel.NextToBackClient(1);
            Assert.Same(sprites[0], image.sprite);
            panel.NextToBackClient(1);
            Assert.Same(sprites[1], image.sprite);
        }

        [Fact]
        public void WalkthroughOpensTheNextUnplayedLevelLocksTheRestAndShowsTheChosenLevelsHint()
        {
            var hint = Text("TextLevel");
            var config = ScriptableObject.CreateInstance<WalkthrougConfig>();
            Set(config, "keyLevelToBonus", "walkthrough_level");
            var restaurant = RestaurantPage("restaurant_1", config, "Level1", "Level2", "Level3");
            var walkthrough = MakeWindow<Walkthrough>(("lisRestaurantToLevel", new List<SelectRestautantToLevels> { restaurant }), ("resourceWalkthrough", NamedResource("walkthrough_restaurant")));
            var levels = Get<List<WalkthroughLevel>>(restaurant, "listLevels");
            // The first level already has a saved count, so the second is the next unplayed level
            // and the third stays locked.
            Profile.SavePersistentResourceCount("Level1", 3);

            walkthrough.Show();
            Run(0.2f);
            Assert.Equal("Burger Bar", Get<TextMeshProUGUI>(restaurant, "textNameRestaurant").text);
            Assert.StartsWith("Level 1\n", hint.text);
            Assert.Same(_openSprite, levels[1].StartBrief.image.sprite);
            Assert.Same(_lockedSprite, levels[2].StartBrief.image.sprite);

            // Clicking a locked level leaves the hint on the first level; clicking the open second
            // level shows its hint and saves level number 2.
            Click(levels[2].StartBrief);
            Assert.StartsWith("Level 1\n", hint.text);
            Click(levels[1].StartBrief);
            Assert.StartsWith("Level 2\n", hint.text);
            Assert.Equal(2f, SavedProfile().GetPersistentResourceCount("walkthrough_level"));
        }

        [Fact]
        public void RecipeBookShowsThePageOfTheRestaurantChosenInTheGuide()
        {
            // The text is only created so it exists under this name; the test keeps no reference
            // to it.
            Text("TextLevel");
            var config = ScriptableObject.CreateInstance<WalkthrougConfig>();
            var restaurants = new List<SelectRestautantToLevels> { RestaurantPage("restaurant_1", config, "Level1"), RestaurantPage("restaurant_2", config, "Level2") };
            var walkthrough = MakeWindow<Walkthrough>(("lisRestaurantToLevel", restaurants), ("resourceWalkthrough", NamedResource("walkthrough_restaurant")));
            var pages = new List<ContentRecipes> { Add<ContentRecipes>("Page1"), Add<ContentRecipes>("Page2") };
            var title = Text();
            var book = MakeWindow<BookRecipes>(("listContentRecipes", pages), ("textNamePanel", title));

            walkthrough.Show();
            // Stepping back from the first of two restaurants wraps to the second (index 1), which
            // is saved and then chosen by the recipe book.
            walkthrough.OnNextRestaurant(-1);
            book.SetWalkthrough(walkthrough);
            book.Show();
            Run(0.2f);

            Assert.Equal(1f, SavedProfile().GetPersistentResourceCount("walkthrough_restaurant"));
            Assert.False(pages[0].gameObject.activeSelf);
            Assert.True(pages[1].gameObject.activeSelf);
            Assert.Equal("Pizzeria", title.text);
        }

        [Fact]
        public void MainMenuFitsTheCameraToTheScreenAndQuitEndsTheRun()
        {
            var camera = Add<Camera>("Main Camera");
            var menu = Add<MainMenu>("MainMenu");
            // Adding the menu sets the camera's orthographic size at once.
            Assert.Equal(5.4f, camera.orthographicSize);

            menu.Quit();
            Run(5);

            Assert.True(EngineLoop.QuitRequested);
            // The frame count stays 0, so Run(5) advanced no frames after the quit request.
            Assert.Equal(0, Time.frameCount);
        }

        [Fact]
        public void CursorFollowsButtonHoverUnlessTheProfileUsesTheSystemCursorAndButtonsPlayTheirSounds()
        {
            var hover = Clip("Hover");
            var click = Clip("Click");
            var sounds = Activate<ButtonClickSound>(Inactive("Button", typeof(CursorButton)), ("_audioDataHover", Sound(hover)), ("_audioDataClick", Sound(click)));
            var cursorButton = sounds.GetComponent<CursorButton>();

            cursorButton.OnPointerEnter(new PointerEventData());
            sounds.OnPointerEnter(new PointerEventData());
            Assert.Same(_activeCursor, EngineLoop.CursorTexture);
            cursorButton.OnPointerExit(new PointerEventData());
            sounds.OnPointerClick(new PointerEventData());
            Run(0.1f);
            Assert.Same(_normalCursor, EngineLoop.CursorTexture);
            Assert.Equal(1f, VolumeOf(hover));
            Assert.Equal(1f, VolumeOf(click));

            var highlight = new Material();
            var lit = Activate<Highlight>(Inactive("Lit", typeof(SpriteRenderer), typeof(PolygonCollider2D)), ("_highlightMaterial", highlight));
            var unlit = Activate<Highlight>(Inactive("Unlit", typeof(SpriteRenderer)), ("_highlightMaterial", highlight));
            // Only the object with a PolygonCollider2D receives the mouse; the one without a
            // collider never gets a highlight value.
            Assert.True(EngineLoop.MouseEnter(lit.gameObject));
            Run(0.5f);
            // After 0.5 s the lit object's material holds a single highlight value of 0.2.
            Assert.Equal(new[] { 0.2f }, HighlightOf(lit));
            Assert.Empty(HighlightOf(unlit));

            // After the profile switches to the system cursor and the manager is updated, hovering
            // a button no longer sets a texture.
            Profile.SystemCursor = true;
            CursorManager.Instance.UpdateSystemCursor();
            cursorButton.OnPointerEnter(new PointerEventData());
            Assert.Null(EngineLoop.CursorTexture);
        }

        private static T MakeWindow<T>(params (string Field, object Value)[] fields) where T : Window
        {
            var panel = new GameObject(typeof(T).Name + "Panel");
            // The panel starts inactive, so a window shows only after Show activates it.
            panel.SetActive(false);
            return Spawn<T>(fields.Append(("_window", panel)).ToArray());
        }

        private static GameObject Panel(Window window) => Get<GameObject>(window, "_window");

        /// <summary>
        /// Components added to an inactive object get no Awake or OnEnable from Unity until the
        /// object is activated, so fields can be set first.
        /// </summary>
        private static GameObject Inactive(string name, params Type[] components)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            foreach (var component in components)
            {
                gameObject.AddComponent(component);
            }

            return gameObject;
        }

        /// <summary>
        /// Every field is set before activation, so the component's start-up code sees the values
        /// it needs.
        /// </summary>
        private static T Activate<T>(GameObject gameObject, params (string Field, object Value)[] fields) where T : Component
        {
            var component = gameObject.AddComponent<T>();
            foreach (var (field, value) in fields)
            {
                Set(component, field, value);
            }

            gameObject.SetActive(true);
            return component;
        }

        private static TextMeshProUGUI Text(string name = "Text") => Add<TextMeshProUGUI>(name);

        private static TextMeshProUGUI PlayerNameLabel()
        {
            var label = Inactive("PlayerName", typeof(TextMeshProUGUI));
            // The label is built inactive and activated with its key, and later shows greetings
            // such as "Hello, <name>!".
            Activate<PlayerName>(label, ("_helloTextKey", "hello_player"));
            return label.GetComponent<TextMeshProUGUI>();
        }

        private static Difficulty DifficultyWindow()
        {
            var group = Spawn<ToggleGroup>();
            // The two toggles share a group, so only one of them can be on at a time.
            return MakeWindow<Difficulty>(("panel", Add<Image>("Panel")), ("_easyTogggle", Spawn<Toggle>(("_group", group))), ("_normalTogggle", Spawn<Toggle>(("_group", group))), ("resourceSave", NamedResource("difficulty")));
        }

        private static GameObject ProfileRow(ToggleGroup group)
        {
            var row = Spawn<Toggle>(("_group", group)).gameObject;
            Add<TextMeshProUGUI>("Name", row.transform);
            return row;
        }

        /// <summary>
        /// An instance method because the level buttons use the open and locked sprites held by
        /// this test.
        /// </summary>
        private SelectRestautantToLevels RestaurantPage(string nameKey, WalkthrougConfig config, params string[] levelNames)
        {
            var restaurant = new SelectRestautantToLevels();
            Set(restaurant, "keyNameRestaurant", nameKey);
            Set(restaurant, "textNameRestaurant", Text("RestaurantName"));
            Set(restaurant, "imageRestaurant", Add<Image>("RestaurantImage"));
            Set(restaurant, "panelLevel", new GameObject("Levels"));
            Set(restaurant, "resourceWalkthrough_lvl", NamedResource("walkthrough_level"));
            Set(restaurant, "listLevels", levelNames.Select(levelName =>
            {
                var button = Inactive(levelName, typeof(Image), typeof(Button));
                Add<TextMeshProUGUI>("Number", button.transform);
                // The open sprite fills all three slots, so whichever slot the level picks, it
                // shows the sprite the tests expect.
                return Activate<WalkthroughLevel>(button, ("configLevel", config), ("resourceLevel", NamedResource(levelName)), ("listOpenSprite", new List<Sprite> { _openSprite, _openSprite, _openSprite }), ("lockedSprite", _lockedSprite));
            }).ToList());
            return restaurant;
        }

        private static void Enter(NewPlayerWindow window, TMP_InputField input, string text)
        {
            input.text = text;
            // OnInputChange is called directly after the text is set; it is what updates the OK
            // button in these tests.
            window.OnInputChange();
        }

        private static void Click(Button button) => button.OnPointerClick(new PointerEventData());

        /// <summary>
        /// The active profile as the next run would load it from its file.
        /// </summary>
        private static TastySecretsPlayerProfile SavedProfile()
        {
            // A second manager on an inactive object has none of its Awake or OnEnable run, and
            // only GetActiveProfile is called on it.
            return Inactive("SavedProfiles", typeof(ProfileManager)).GetComponent<ProfileManager>().GetActiveProfile<TastySecretsPlayerProfile>();
        }

        private static Resource NamedResource(string name)
        {
            var resource = ScriptableObject.CreateInstance<Resource>();
            // Tests later pass this same name to GetPersistentResourceCount, for example
            // "difficulty".
            resource.name = name;
            return resource;
        }

        private static Sprite NewSprite() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

        /// <summary>
        /// 8000 samples on one channel at 8000 Hz give a clip one second long.
        /// </summary>
        private static AudioClip Clip(string name) => AudioClip.Create(name, 8000, 1, 8000, false);

        private static AudioData Sound(AudioClip clip)
        {
            var sound = ScriptableObject.CreateInstance<AudioData>();
            Set(sound, "_sound", clip);
            return sound;
        }

        /// <summary>
        /// Reads the values of the renderer material's float properties from its _floats field, one
        /// value for each property set.
        /// </summary>
        private static IEnumerable<float> HighlightOf(Highlight highlight) => Get<Dictionary<int, float>>(highlight.GetComponent<SpriteRenderer>().material, "_floats").Values;

        /// <summary>
        /// Single throws unless exactly one playing source holds the clip, so the call also checks
        /// that the clip is not playing twice.
        /// </summary>
        private static float VolumeOf(AudioClip clip) => AudioManager.Instance.GetComponents<AudioSource>().Single(source => source.isPlaying && source.clip == clip).volume;
    }
}
