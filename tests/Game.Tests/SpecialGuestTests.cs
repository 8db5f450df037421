/*
 * Checks the guest types other than Casual, using the same level builder as the serving tests.
 * Each test seats guests of named types next to a Casual one and advances time. It then reads
 * private patience, cloud and UI fields to verify waiting length, how one guest's mood or service
 * changes the other guests, hidden orders and payouts.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.LevelObject;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SpecialGuestTests : LevelBuilder
    {
        [Fact]
        public void AHumoristWaitsTwiceAsLongAndWhenServedCheersTheOtherGuests()
        {
            Guest("Humorist", 0, false, Steak);
            Guest("Casual", 0, false, Juice);
            BuildLevel();
            Run(2);
            var humorist = PatienceOf(SeatedGuest("Humorist"));
            var casual = PatienceOf(SeatedGuest("Casual"));
            // A Humorist's timeWaiting is exactly twice that of a Casual guest.
            Assert.Equal(2 * Get<float>(casual, "timeWaiting"), Get<float>(humorist, "timeWaiting"));

            CookSteak();
            Click(SeatedGuest("Humorist"));
            Run(3);
            Assert.Equal("Eat", SeatedGuest("Humorist").GetComponent<LevelObject>().CurrentStateName);
            // Serving the Humorist turns on the Casual guest's bonus filling and lifts its
            // remaining time above its full waiting time.
            Assert.True(Get<Image>(casual, "fillingBonusHumarist").enabled);
            Assert.True(casual.LeftTime > Get<float>(casual, "timeWaiting"));
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AGrumblerStartsAtHalfMoodAndLeavingAngryHalvesTheOtherGuestsMood()
        {
            // A wait of 2 makes the Grumbler run out of patience within the next two seconds. At
            // 0.5 s it already starts at no more than half mood, while the Casual guest is still
            // above 0.99.
            Guest("Grumbler", 0, false, Steak).wait = 2;
            Guest("Casual", 0, false, Juice);
            BuildLevel();
            Run(0.5f);
            var grumbler = SeatedGuest("Grumbler");
            var casual = PatienceOf(SeatedGuest("Casual"));
            Assert.True(Get<Image>(PatienceOf(grumbler), "filling").fillAmount <= 0.5f);
            Assert.True(Get<Image>(casual, "filling").fillAmount > 0.99f);

            Run(2);
            // Unity's == reports the destroyed Grumbler as null. Its angry exit halves the Casual
            // guest's fill, and the client counter reads 1.
            Assert.True(grumbler == null);
            Assert.True(Get<Image>(casual, "filling").fillAmount <= 0.5f);
            Assert.Equal("1", Get<TextMeshProUGUI>(ClientUI.Instance, "countClientText").text);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void ACriticHidesTheOrderAfterEightSecondsTipsFiveTimesAndLeavesAngryItsOwnWay()
        {
            Guest("Critic", 0, false, Steak);
            Guest("Critic", 0, false, Juice).wait = 8;
            BuildLevel();
            Run(9);
            // Ordering by x fixes which critic is which, because FindObjectsOfType gives no
            // defined order.
            var critics = Object.FindObjectsOfType<Client>().OrderBy(critic => critic.transform.position.x).ToArray();
            var covers = Get<List<Image>>(Get<ClientCloud>(critics[0], "cloudClient"), "listTempImageDish");
            Assert.Equal("Forgotten", covers[0].sprite.name);

            CookSteak();
            // The critic with wait 8 has run out and is in its own UniquelyAction_losse state
            // instead of the usual leaving state.
            Assert.Equal("UniquelyAction_losse", critics[1].GetComponent<LevelObject>().CurrentStateName);
            Click(critics[0]);
            Run(3);
            critics[0].StatePayment();
            Run(1);
            // After serving the steak critic, the money text reads 35, which includes the critic's
            // larger tip.
            Assert.Equal("35", Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney").text);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AnIdiotHidesTheOrderAfterEightSecondsAndTwentySecondsLaterOrdersAnotherDish()
        {
            Guest("Idiot", 0, false, Steak);
            // A Casual guest, declared with 100 where the other guests use 0, placed next to the
            // Idiot.
            Guest("Casual", 100, false, Juice);
            BuildLevel();
            Run(9);
            var idiot = SeatedGuest("Idiot");
            var cloud = Get<ClientCloud>(idiot, "cloudClient");
            Assert.Equal("Forgotten", Get<List<Image>>(cloud, "listTempImageDish")[0].sprite.name);

            Run(20);
            // Twenty seconds after the hidden order, the cloud shows a juice order instead, and
            // the cover image is fully transparent again.
            Assert.Equal(Juice.Worlds[0].Sprites, Get<List<Image>>(cloud, "listImageDish")[0].sprite);
            Assert.Equal(0, Get<List<Image>>(cloud, "listTempImageDish")[0].color.a);

            Click(JuiceStation);
            Run(2);
            Click(idiot);
            Run(2);
            Assert.Equal("Eat", idiot.GetComponent<LevelObject>().CurrentStateName);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }
    }
}
