/*
 * Drives the level hint windows. Each test stores Tutorial entries made by Hint in the level
 * config, and BuildHintWindow builds the level plus a window of one tutorial UI class. The tests
 * then follow which picture slot shows which hint as clicks and tutorial events arrive. A hint
 * with no condition shows once the level has run; otherwise it waits for its condition trigger,
 * and it closes when its close trigger has counted its events. AfterHint ties a hint to the show
 * or hide event of the hint at a given index. Tests expecting a hint save the tutorial flag as 1
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Triggers;
using Belmera.Game.LevelObject.Components.Producer.ResourceValueProducer;
using Belmera.Utils.Tags;
using Level.Tutorial;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameLevel = Belmera.Game.Level.Level;

namespace Game.Tests
{
    public class TutorialTests : LevelBuilder
    {
        /// <summary>
        /// Every tutorial window class the two theories below run against.
        /// </summary>
        public static readonly TheoryData<Type> LevelHintWindows = new TheoryData<Type>
        {
            typeof(TutorialUI), typeof(TutorialUI1), typeof(TutorialUI2), typeof(TutorialUI4), typeof(TutorialUI7), typeof(TutorialUI8),
            typeof(TutorialUI10), typeof(TutorialUI13), typeof(TutorialUI14), typeof(TutorialUI15), typeof(TutorialUI16), typeof(TutorialUI17),
            typeof(TutorialUI20), typeof(TutorialUI31), typeof(TutorialUI41), typeof(TutorialUI_3_Level_3)
        };

        [Theory]
        [MemberData(nameof(LevelHintWindows))]
        public void HintShowsWhenItsConditionIsMetAndClosesOnceItsTriggerHasCountedItsEvents(Type hintWindow)
        {
            Profile.SavePersistentResourceCount("tutorial", 1);
            var pourTwice = ScriptableObject.CreateInstance<ResourceValueProducerComponentTrigger>();
            // A needed count of 2 keeps the first hint open after one pour. Only the second pour
            // closes it, and the second hint, conditioned on hint 0 hiding, then takes the right
            // slot.
            Set(pourTwice, "_neededCount", 2);
            var first = Hint("Pour", Position.Left, pourTwice, null);
            var second = Hint("Serve", Position.Right, null, AfterHint(0));
            var window = BuildHintWindow(hintWindow, first, second);
            Run(1.5f);
            Assert.True(window.activeSelf);
            // Slots run left, center, right, so a Left hint shows in the first slot and a Right
            // hint in the third.
            Assert.Equal(new[] { first.Image, null, null }, Pictures(window));

            Click(JuiceStation);
            Run(2);
            Assert.Equal(new[] { first.Image, null, null }, Pictures(window));
            Click(JuiceStation);
            Run(2);
            Assert.True(window.activeSelf);
            Assert.Equal(new[] { null, null, second.Image }, Pictures(window));
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Theory]
        [MemberData(nameof(LevelHintWindows))]
        public void WithTheTutorialOffNoHintShows(Type hintWindow)
        {
            // No tutorial flag is saved here, so even a hint with no condition never opens the
            // window.
            var window = BuildHintWindow(hintWindow, Hint("Pour", Position.Left, null, null));
            Run(2);

            Assert.False(window.activeSelf);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void LevelTwoHintsUnlockTheDeliveryButtonTheyPointAtAndOnceTheUnloadHintHasShownLaterOnesOpenTheLevel()
        {
            Profile.SavePersistentResourceCount("tutorial", 1);
            // The first hint is tagged with the select button's name and shows after a pour. The
            // third hint waits for hint 1's Show event instead of a Hide.
            var first = Hint("OpenTheTablet", Position.Left, AfterHint(25), ScriptableObject.CreateInstance<ResourceValueProducerComponentTrigger>(), "SelectButton");
            // A countClient of 1 instead of the 3 that Hint sets leaves one client point while the
            // first hint is up.
            Set(first, "countClient", 1);
            var second = Hint("PayTheUnload", Position.Right, null, AfterHint(0), "BuyDelivery");
            var third = Hint("Serve", Position.Center, null, AfterHint(1, TutorialEventType.Show));
            var window = BuildHintWindow(typeof(TutorialUI2), first, second, third);
            var select = GameObject.Find("SelectButton").GetComponent<Button>();
            // The plate is tagged Open and its collider is switched off, so re-enabling it shows
            // that the level was opened.
            Get<List<string>>(Plate.TagCollection, "_tags").Add("Open");
            Plate.GetComponent<PolygonCollider2D>().enabled = false;
            Run(1.5f);
            Assert.False(window.activeSelf);
            Assert.False(select.interactable);

            Click(JuiceStation);
            Run(2);
            Assert.Equal(new[] { first.Image, null, null }, Pictures(window));
            Assert.True(select.interactable);
            Assert.Single(ClientManager.Instance.ListPointClient);

            // Clicking the unlocked button closes the first hint and brings up the unload hint.
            // That also fires the third hint's Show condition, which re-enables the plate's
            // collider and raises the client points to three.
            select.OnPointerClick(null);
            Run(0.5f);
            Assert.Equal(new[] { null, null, second.Image }, Pictures(window));
            Assert.True(Plate.GetComponent<PolygonCollider2D>().enabled);
            Assert.Equal(3, ClientManager.Instance.ListPointClient.Count);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void ClickingEachObjectTheHintPointsAtClearsItsArrowAndTheLastClickClosesTheHint()
        {
            Profile.SavePersistentResourceCount("tutorial", 1);
            var window = BuildHintWindow(typeof(TutorialUI), Hint("Pour", Position.Left, null, null));
            foreach (var station in new[] { Plate, JuiceStation })
            {
                // Both stations carry the hint's tag, so the window gets one arrow for each,
                // matching the two arrows BuildHintWindow makes.
                Get<List<string>>(station.TagCollection, "_tags").Add("Hint");
            }

            var arrows = window.transform.parent.GetComponentsInChildren<ArrowManager>(true);
            Run(1.5f);
            Assert.True(window.activeSelf);
            Assert.All(arrows, arrow => Assert.True(arrow.gameObject.activeSelf));

            Click(JuiceStation);
            Run(0.5f);
            Assert.True(window.activeSelf);
            Assert.Single(arrows, arrow => arrow.gameObject.activeSelf);
            Click(Plate);
            Run(0.5f);
            Assert.False(window.activeSelf);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AStepConditionMetAfterTheLevelIsGoneSkipsThePanelAndUnlocksTheSelectButton()
        {
            Profile.SavePersistentResourceCount("tutorial", 1);
            // This condition waits for the hide event of hint 2000, which is dispatched by hand
            // only after the level object is destroyed.
            var window = BuildHintWindow(typeof(TutorialUI41), Hint("Pour", Position.Left, null, AfterHint(2000)));
            var select = GameObject.Find("SelectButton").GetComponent<Button>();
            select.interactable = false;
            Run(0.5f);
            UnityEngine.Object.Destroy(GameLevel.Instance.gameObject);
            Run(0.1f);

            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, 2000));
            Run(0.5f);
            Assert.False(window.activeSelf);
            // The panel stays hidden, the select button is unlocked anyway, and no exception is
            // logged.
            Assert.True(select.interactable);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AStepWithoutACloseTriggerShownOverAnOpenStepIsNotClosedByTheEarlierStepsTrigger()
        {
            Profile.SavePersistentResourceCount("tutorial", 1);
            var pourTwice = ScriptableObject.CreateInstance<ResourceValueProducerComponentTrigger>();
            Set(pourTwice, "_neededCount", 2);
            var first = Hint("Pour", Position.Left, pourTwice, null);
            // The second hint has no close trigger and shows on the first pour, while the first
            // hint still needs another pour.
            var second = Hint("Serve", Position.Right, null, ScriptableObject.CreateInstance<ResourceValueProducerComponentTrigger>());
            var window = BuildHintWindow(typeof(TutorialUI41), first, second);
            Run(1.5f);
            Assert.Equal(new[] { first.Image, null, null }, Pictures(window));

            Click(JuiceStation);
            Run(2);
            Assert.Equal(new[] { null, null, second.Image }, Pictures(window));
            Click(JuiceStation);
            Run(2);
            Assert.True(window.activeSelf);
            // The second pour completes the first hint's count, yet the later hint stays on
            // screen.
            Assert.Equal(new[] { null, null, second.Image }, Pictures(window));
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        /// <summary>
        /// The picture each slot of the hint window shows; null for a hidden slot.
        /// </summary>
        private static Sprite[] Pictures(GameObject window) =>
            window.GetComponentsInChildren<Image>(true).Where(image => image.name == "Picture").Select(image => image.gameObject.activeSelf ? image.sprite : null).ToArray();

        private static Tutorial Hint(string name, Position position, BaseTrigger closeTrigger, BaseTrigger condition, string tag = "Hint")
        {
            // The tag decides which tagged objects the hint points at; "Hint" is the default.
            var tags = new TagCollection();
            Set(tags, "_tags", new List<string> { tag });
            var hint = new Tutorial();
            Set(hint, "_trigger", condition);
            Set(hint, "_image", NewSprite(name));
            Set(hint, "_position", position);
            // Three client points unless a test overrides it, and no tasks are restricted while
            // the hint is open.
            Set(hint, "countClient", 3);
            Set(hint, "_tagCollection", tags);
            Set(hint, "directionArrow", ArrowManager.DirectionArrow.down);
            Set(hint, "_restrictedTasks", new Belmera.Game.TaskManagement.Task[0]);
            Set(hint, "_closeTrigger", closeTrigger);
            return hint;
        }

        /// <summary>
        /// Fires on the Hide event of the hint at index unless another event type is given.
        /// </summary>
        private static TutorialTrigger AfterHint(int index, TutorialEventType eventType = TutorialEventType.Hide)
        {
            var trigger = ScriptableObject.CreateInstance<TutorialTrigger>();
            Set(trigger, "_eventType", eventType);
            Set(trigger, "_tutorialIndex", index);
            return trigger;
        }

        /// <summary>
        /// Builds the level with the hints in its config and the level's hint window of the given
        /// class, with its picture slots (left, center, right) and arrows, and the delivery truck
        /// whose button the hints lock and unlock; returns the window.
        /// </summary>
        private GameObject BuildHintWindow(Type hintWindow, params Tutorial[] hints)
        {
            // The hints must be in Config before BuildLevel so the built level reads them.
            Set(Config, "tutorials", hints.ToList());
            BuildLevel();
            DeliveryTruck();
            var ui = Begin(hintWindow.Name);
            var window = Add<Image>("HintWindow", ui.transform).gameObject;
            // Two arrows, each with its own image and four arrow sprites.
            var arrows = Enumerable.Range(0, 2).Select(i => With<ArrowManager>(Begin("Arrow", 0, ui.transform), ("arrow", Add<Image>("ArrowImage")),
                ("listSpriteArrow", Enumerable.Range(0, 4).Select(j => NewSprite("Arrow")).ToList()))).ToArray();
            // The window component is added only after its children exist, and its private fields
            // are wired before the object is activated.
            var component = ui.AddComponent(hintWindow);
            Set(component, "_window", window.transform);
            Set(component, "listButtonReturn", new List<Button> { Add<Button>("Return", window.transform) });
            Set(component, "_images", Enumerable.Range(0, 3).Select(i => Add<Image>("Picture", window.transform)).ToList());
            Set(component, "_texts", Enumerable.Range(0, 3).Select(i => Add<TextMeshProUGUI>("Text", window.transform)).ToList());
            Set(component, "_arrows", arrows);
            ui.SetActive(true);
            return window;
        }
    }
}
