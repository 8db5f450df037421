/*
 * Counts how many uses are left in a resource container and shows that count on screen. In Awake
 * the capacity is read from the player's upgrade level for the configured group, and the current
 * count starts full. Each time the parent level object changes into one of the states in
 * nameState, the count drops by one and the DeliveryManager callback fires. When the count reaches
 * zero, a coroutine waits for the object to settle, then marks it "Empty" or "NotResource" and
 * shows the notResource marker. UpdateCountResource refills the count to capacity and cancels any
 * pending check.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using Level.Tutorial;
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IndicatorResourceCount : MonoBehaviour
{
    [SerializeField] private Image imageIndicator;
    /// <summary>
    /// Capacity; filled from the upgrade config for most groups, otherwise the inspector value is
    /// kept.
    /// </summary>
    [Header("Количество ресурсов в контейере")] [SerializeField] private int countResource;
    [SerializeField] private TextMeshProUGUI textCountResource;
    [SerializeField] private GameObject notResource;
    [SerializeField] private Level.Group grop;
    [SerializeField] private TastySecretsCapacityConfig capacityConfig;
    [Header("Имя стейта для ресурса")] [SerializeField] private string[] nameState;

    /// <summary>
    /// Uses left; it goes down by one per matching state change and has no lower bound.
    /// </summary>
    private int currentCountResource;
    private LevelObject levelObject;
    private Coroutine checkStateCoroutine;

    private void Awake()
    {
        levelObject = GetComponentInParent<LevelObject>();
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnCurrentLevelObject);

        CalculateUpgradeResourceCount();
        SetCurrentTextCountResource(currentCountResource);
    }

    /// <summary>
    /// Number of uses missing from a full container; for example, capacity 5 with 2 left gives 3.
    /// </summary>
    public int DifferenceMAxToValue()
    {
        return countResource - currentCountResource;
    }

    public void UpdateCountResource()
    {
        // Stopping the pending check keeps it from setting "Empty" after the container has been
        // refilled.
        if (checkStateCoroutine != null) StopCoroutine(checkStateCoroutine);

        // Pulses the icon: it scales to 1.75 over 0.1 s, then back to 1 over 0.1 s.
        var sequence = DOTween.Sequence();
        sequence.Append(imageIndicator.transform.DOScale(1.75f, 0.1f));
        sequence.Append(imageIndicator.transform.DOScale(1, 0.1f));

        currentCountResource = countResource;
        SetCurrentTextCountResource(currentCountResource);

        // A refilled container leaves the empty states so it can work again; any other state is
        // left as it is.
        if (levelObject.CurrentStateName == "Empty" || levelObject.CurrentStateName == "NotResource")
        {
            levelObject.CurrentStateName = "Idle";
        }

        notResource.SetActive(false);
    }

    private void SetCurrentTextCountResource(int countResource)
    {
        // The "f0" format prints the integer with no decimals.
        textCountResource.text = countResource.ToString("f0");
    }

    private void OnCurrentLevelObject(LevelObjectEvent objectEvent)
    {
        // The object's name is matched against nameState, so several states can each use up one
        // resource.
        if (objectEvent.EventSubtype == LevelObjectEventType.StateChanged && objectEvent.Target == levelObject
            && nameState.Contains(objectEvent.Target.CurrentStateName))
        {
            currentCountResource--;

            // The callback is invoked with a null check, so having no subscribers is fine.
            SceneSingleton<DeliveryManager>.Instance.onCurrentResourceIndicator?.Invoke();

            SetCurrentTextCountResource(currentCountResource);

            if (currentCountResource <= 0)
            {
                // Objects whose name contains "Dishes" show the out-of-resource marker at once,
                // without waiting for the check.
                if (objectEvent.Target.name.Contains("Dishes"))
                {
                    notResource.SetActive(true);
                }

                // The previous check is stopped first, so only one check runs at a time.
                if (checkStateCoroutine != null) StopCoroutine(checkStateCoroutine);
                checkStateCoroutine = StartCoroutine(CheckState(objectEvent.Target));
            }
        }
    }

    /// <summary>
    /// The two kinds of object settle differently. A "Dishes" object is polled every 0.5 s until it
    /// reaches "Empty", then switched to "NotResource". Any other object is polled every 0.1 s
    /// until it reaches "Idle" or "Expectation". After that, the tutorial hint is hidden and the
    /// object is set to "Empty".
    /// </summary>
    private IEnumerator CheckState(LevelObject levelObject)
    {
        if (levelObject.name.Contains("Dishes"))
        {
            while (levelObject.CurrentStateName != "Empty")
            {
                yield return new WaitForSeconds(0.5f);
            }

            levelObject.CurrentStateName = "NotResource";
            notResource.SetActive(true);

            yield break;
        }

        while (levelObject.CurrentStateName != "Idle")
        {
            // "Expectation" also ends the wait, so an object waiting there is emptied without
            // first going back to "Idle".
            if (levelObject.CurrentStateName == "Expectation") break;
            yield return new WaitForSeconds(0.1f);
        }

        SceneSingleton<EventManager>.Instance.DispatchEvent(
            new TutorialEvent(TutorialEventType.Hide, TutorialOpenType.EnterTrigger));

        levelObject.CurrentStateName = "Empty";
        notResource.SetActive(true);
    }

    private void CalculateUpgradeResourceCount()
    {
        var profile =
            SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();

        // Each supported group reads its own capacity block. The player's persistent count of that
        // block's resource, cast to int, is the upgrade index; a stored count of 2 selects
        // PriceCostUpgrade[2].upgradeDo.
        switch (grop)
        {
            case Level.Group.meal:
                countResource =
                    capacityConfig.blockMeal.PriceCostUpgrade[
                        (int)profile.GetPersistentResourceCount(capacityConfig.blockMeal.Resource.name)].upgradeDo;
                break;
            case Level.Group.mealAdditive:
                countResource =
                    capacityConfig.blockMealAdditive.PriceCostUpgrade[
                            (int)profile.GetPersistentResourceCount(capacityConfig.blockMealAdditive.Resource.name)]
                        .upgradeDo;
                break;
            case Level.Group.dish:
                countResource =
                    capacityConfig.blockDish.PriceCostUpgrade[
                        (int)profile.GetPersistentResourceCount(capacityConfig.blockDish.Resource.name)].upgradeDo;
                break;
            case Level.Group.dessert:
                countResource =
                    capacityConfig.blockDessert.PriceCostUpgrade[
                            (int)profile.GetPersistentResourceCount(capacityConfig.blockDessert.Resource.name)]
                        .upgradeDo;
                break;
            case Level.Group.dessertTopping:
                countResource =
                    capacityConfig.blockDessertTopping.PriceCostUpgrade[
                            (int)profile.GetPersistentResourceCount(capacityConfig.blockDessertTopping.Resource.name)]
                        .upgradeDo;
                break;
            case Level.Group.drink:
                countResource =
                    capacityConfig.blockDrink.PriceCostUpgrade[
                        (int)profile.GetPersistentResourceCount(capacityConfig.blockDrink.Resource.name)].upgradeDo;
                break;
            case Level.Group.drinkFreezer:
            case Level.Group.ashley:
            case Level.Group.scott:
            case Level.Group.delivery:
            case Level.Group.stock:
                // These groups have no capacity upgrade, so countResource keeps its serialized
                // value.
                break;
            default:
                // A Group value not listed here stops Awake with an exception.
                throw new ArgumentOutOfRangeException();
        }

        currentCountResource = countResource;
    }

    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
    }
}
