/*
 * Tests the upgrade screens end to end against a simulated engine loop. Each test saves a starting
 * money count and builds the map panel and detail window from bare GameObjects. It then acts only
 * through button clicks and timed Run calls. Results are checked both as saved persistent counts
 * and as the MoneyUI text, so a purchase must show up in storage and on screen. Named Resource
 * assets tie each bar and the money counter to the persistent keys the assertions read back. Two
 * tests add the upgrade tutorial on top of the same windows.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Tags;
using Level;
using Level.Tutorial;
using TMPro;
using Upgrade;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using TutorialStep = Level.Tutorial.Tutorial;

namespace Game.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so these fields start empty every time and
    /// Dispose runs after every test.
    /// </summary>
    public class UpgradeTests : GameTest, System.IDisposable
    {
        private PanelUpgrade _panel;
        private SelectUpgrade _ashley;
        private List<ProgressBarUpgrade> _bars;
        private Button _panelClose;
        private Button _detailClose;

        public UpgradeTests()
        {
            Spawn<EventManager>();
        }

        /// <summary>
        /// Any exception the engine loop logged fails the test, even when every assertion passed.
        /// </summary>
        public void Dispose() => Assert.Empty(EngineLoop.LoggedExceptions);

        [Fact]
        public void AffordableUpgradeStepTakesTheSavedMoneyAndRaisesTheLevelWhileAnUnaffordableOneIsRefused()
        {
            BuildUpgradeWindows(150);
            _panel.Show();
            // Half a second of simulated frames after Show, so the panel is open before the first
            // click.
            Run(0.5f);

            Click(_ashley.NormalButton);
            // Both configs are at saved level 0, and each bar shows its block's second step cost:
            // 120 for slots, 300 for speed.
            Assert.Equal(new[] { "120", "300" }, _bars.Select(bar => Get<TextMeshProUGUI>(bar, "textMoney").text));
            // 150 is below 300, so the speed click must leave money and AshleySpeed unchanged. The
            // slots click then pays 120, leaving 150 - 120 = 30.
            Click(_bars[1].Select);
            Click(_bars[0].Select);
            Run(0.5f);

            Assert.Equal(30, Profile.GetPersistentResourceCount("Money"));
            Assert.Equal("30", Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney").text);
            Assert.Equal(1, Profile.GetPersistentResourceCount("AshleySlots"));
            Assert.Equal(0, Profile.GetPersistentResourceCount("AshleySpeed"));
        }

        [Fact]
        public void TwoStepsBoughtOneFrameApartAreBothPaidAndTheCounterPopsUpAndBack()
        {
            // 500 covers both first steps, so the end balance is 500 - 120 - 300 = 80.
            BuildUpgradeWindows(500);
            _panel.Show();
            Run(0.5f);
            var text = Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney");

            Click(_ashley.NormalButton);
            Click(_bars[0].Select);
            // A single frame between the two purchases, so the second one lands while the
            // counter's first pop is still running.
            EngineLoop.Step();
            Click(_bars[1].Select);
            Run(0.2f);
            // After 0.2 s the money text should be about 1.7 to 1.75 times its size. The further
            // 0.5 s must bring it back to exactly Vector3.one.
            Assert.InRange(text.transform.localScale.x, 1.7f, 1.75f);
            Run(0.5f);

            Assert.Equal(80, Profile.GetPersistentResourceCount("Money"));
            Assert.Equal("80", text.text);
            Assert.Equal(Vector3.one, text.transform.localScale);
        }

        [Fact]
        public void TheNoteButtonIsClickableAgainWhenTheUpgradeWindowReopens()
        {
            // With no money, no purchase can happen, so only the note button's state is under
            // test.
            BuildUpgradeWindows(0);
            _panel.Show();
            Run(0.5f);
            // The note button is created outside the detail window, so closing that window does
            // not deactivate it.
            var note = Get<Button>(Object.FindObjectOfType<TargetUpgrade>(), "butNote");

            Click(_ashley.NormalButton);
            Click(note);
            // By the second click the note button must have turned itself off, and reopening the
            // detail window through Ashley must turn it back on.
            Click(note);
            Assert.False(note.interactable);
            Click(_detailClose);
            Run(0.5f);
            Click(_ashley.NormalButton);

            Assert.True(note.interactable);
        }

        [Fact]
        public void UpgradeTutorialGivesOneHundredTwentyMoneyForAshleysFirstStepAndMarksItselfDone()
        {
            Profile.SavePersistentResourceCount("tutorial", 1);
            BuildUpgradeWindows(340);
            SpawnUpgradeTutorial();

            _panel.Show();
            Run(0.5f);
            // While the tutorial waits for Ashley to be chosen, the panel's Close button stays
            // locked.
            Assert.False(_panelClose.interactable);
            Click(_ashley.NormalButton);
            Run(0.5f);
            // Choosing Ashley grants exactly the first slots step: 340 + 120 = 460.
            Assert.Equal(460, Profile.GetPersistentResourceCount("Money"));
            Assert.Equal("460", Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney").text);
            Assert.False(_detailClose.interactable);
            Click(_bars[0].Select);
            Run(0.5f);

            // Buying slots takes the 120 back, leaving 340. TutorialUI3 saved as 100 marks the
            // tutorial done, and both Close buttons unlock.
            Assert.Equal(340, Profile.GetPersistentResourceCount("Money"));
            Assert.Equal(1, Profile.GetPersistentResourceCount("AshleySlots"));
            Assert.Equal(100, Profile.GetPersistentResourceCount("TutorialUI3"));
            Assert.True(_panelClose.interactable && _detailClose.interactable);
        }

        [Fact]
        public void UpgradeTutorialDoneBeforeGivesNoMoneyAndLocksNothing()
        {
            Profile.SavePersistentResourceCount("tutorial", 1);
            // TutorialUI3 saved as 100 beforehand means the tutorial grants nothing: money stays
            // 30 and neither Close button is locked.
            Profile.SavePersistentResourceCount("TutorialUI3", 100);
            BuildUpgradeWindows(30);
            SpawnUpgradeTutorial();

            _panel.Show();
            Run(0.5f);
            Click(_ashley.NormalButton);
            Run(0.5f);

            Assert.Equal(30, Profile.GetPersistentResourceCount("Money"));
            Assert.True(_panelClose.interactable && _detailClose.interactable);
        }

        /// <summary>
        /// Bypasses EventSystem raycasts. Button ignores the call when it is inactive or not
        /// interactable, so clicks inside a hidden window do nothing.
        /// </summary>
        private static void Click(Button button) => button.OnPointerClick(new PointerEventData());

        /// <summary>
        /// The asset name is what links a Resource to a persistent key, such as "Money" or
        /// "AshleySlots", that the tests later read.
        /// </summary>
        private static T Named<T>(string name) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        private static BlockField Block(string resource, params int[] costs)
        {
            // A leading 0 is prepended and steps are numbered from 1. For example,
            // Block("AshleySlots", 120, 200) yields (upgradeDo 1, cost 0), (2, 120) and (3, 200).
            var steps = new[] { 0 }.Concat(costs).Select((cost, step) => new CostToPrice { upgradeDo = step + 1, cost = cost }).ToList();
            return new BlockField(0, steps, Named<Resource>(resource));
        }

        /// <summary>
        /// Builds one bar under the given window, wiring its select button and the text and image
        /// fields ProgressBarUpgrade reads.
        /// </summary>
        private static ProgressBarUpgrade Bar(Transform window)
        {
            var bar = Add<ProgressBarUpgrade>("Bar", window);
            var select = Add<Button>("Select", bar.transform);
            select.gameObject.AddComponent<Image>();
            Set(bar, "select", select);
            Set(bar, "nameProgressBar", Add<TextMeshProUGUI>("BarName", bar.transform));
            Set(bar, "textMoney", Add<TextMeshProUGUI>("BarPrice", bar.transform));
            Set(bar, "filling", Add<Image>("Filling", bar.transform));
            Set(bar, "fillingIncremental", Add<Image>("Next", bar.transform));
            return bar;
        }

        /// <summary>
        /// The map's upgrade panel holding Ashley's entry (slots 120 then 200, speed 300 then 400),
        /// and the detail window with its two bars, each window with a "Close" button.
        /// </summary>
        private void BuildUpgradeWindows(int money)
        {
            // Money is saved before MoneyUI spawns, so the counter starts from the test's starting
            // amount.
            Profile.SavePersistentResourceCount("Money", money);
            Spawn<MoneyUI>(("textMoney", Add<TextMeshProUGUI>("Money")), ("resourceMoney", Named<Resource>("Money")));
            var slots = ScriptableObject.CreateInstance<TastySecretsSlotsConfig>();
            slots.blockAshley = Block("AshleySlots", 120, 200);
            var speed = ScriptableObject.CreateInstance<TastySecretsSpeedWorkingConfig>();
            speed.blockAshley = Block("AshleySpeed", 300, 400);

            var panelWindow = new GameObject("UpgradeWindow");
            // Both windows start inactive. Ashley's entry sits under the panel window, so it can
            // only be clicked after _panel.Show.
            panelWindow.SetActive(false);
            _panelClose = Add<Button>("Close", panelWindow.transform);
            _panel = Spawn<PanelUpgrade>(("_window", panelWindow), ("slotsConfig", slots), ("speedWorkingConfig", speed));
            _ashley = Add<SelectUpgrade>("Ashley", panelWindow.transform);
            Set(_ashley, "normalButton", _ashley.gameObject.AddComponent<Button>());
            Set(_ashley, "nameTargetUpgrade", Add<TextMeshProUGUI>("AshleyName"));
            Set(_ashley, "imageToSprite", Add<Image>("AshleyImage"));
            Set(_ashley, "gropObject", Group.ashley);
            // Slots come before speed here, matching the bar order the tests rely on: _bars[0] is
            // slots and _bars[1] is speed.
            Set(_ashley, "listWhatUpgrade", new List<WhatUpgrade> { new WhatUpgrade { gropUpgrade = GroupUpgrade.slots }, new WhatUpgrade { gropUpgrade = GroupUpgrade.speed } });

            var detailWindow = new GameObject("TargetWindow");
            detailWindow.SetActive(false);
            _detailClose = Add<Button>("Close", detailWindow.transform);
            _bars = new List<ProgressBarUpgrade> { Bar(detailWindow.transform), Bar(detailWindow.transform) };
            // Created at the scene root rather than under detailWindow.
            var note = Add<Button>("Note");
            note.gameObject.AddComponent<Image>();
            Spawn<TargetUpgrade>(("_window", detailWindow), ("nameText", Add<TextMeshProUGUI>("DetailName")), ("butNote", note),
                ("listSpriteCloudHistory", new List<Sprite> { Sprite.Create(null, new Rect(), Vector2.zero) }), ("closePanel", _detailClose),
                ("targetImage", Add<Image>("DetailImage")), ("listProgressBar", _bars), ("textHistory", Add<TextMeshProUGUI>("History")));
            // Lets the spawned components run their first frames before any test shows the panel.
            Run(0.5f);
        }

        /// <summary>
        /// The tutorial's steps after the three conditions it skips: open the panel (121), choose
        /// Ashley (521), buy (541).
        /// </summary>
        private static void SpawnUpgradeTutorial()
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            Add<Button>("DifficultButton");
            var hint = new GameObject("Hint");
            var arrow = Add<ArrowManager>("Arrow");
            Set(arrow, "arrow", Add<Image>("ArrowImage", arrow.transform));
            Set(arrow, "listSpriteArrow", Enumerable.Repeat(Sprite.Create(null, new Rect(), Vector2.zero), 4).ToList());
            // Three empty steps fill the places of the skipped conditions, so the three real steps
            // sit at indexes 3 to 5.
            var steps = new List<TutorialStep> { new TutorialStep(), new TutorialStep(), new TutorialStep(), Step("ClickUpgrade", 121), Step("ClickToAshley", 521), Step("Close", 541) };
            Spawn<TutorialUI3>(("_window", (RectTransform)hint.transform), ("listButtonReturn", new List<Button>()), ("_images", new List<Image>()),
                ("_texts", new List<TextMeshProUGUI>()), ("_arrows", new[] { arrow }), ("tutorials", steps));
        }

        /// <summary>
        /// Builds one tutorial step whose trigger carries the given event number, whose tag
        /// collection holds the single tag, and whose arrow points up.
        /// </summary>
        private static TutorialStep Step(string tag, int tutorialEvent)
        {
            var trigger = ScriptableObject.CreateInstance<TutorialTrigger>();
            Set(trigger, "_tutorialIndex", tutorialEvent);
            var tags = new TagCollection();
            Get<List<string>>(tags, "_tags").Add(tag);
            var step = new TutorialStep();
            Set(step, "_trigger", trigger);
            Set(step, "_tagCollection", tags);
            Set(step, "directionArrow", ArrowManager.DirectionArrow.up);
            return step;
        }
    }
}
