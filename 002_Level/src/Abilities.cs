/*
 * A clickable ability button that applies one of three timed effects, chosen by grop, and then
 * enforces a cooldown before it can be used again. Start wires the button's click to the matching
 * handler. Each handler plays the activation sound, applies its effect and starts StartAbilities.
 * StartAbilities drains the fill image over timeAction and then chains into RestartAbilities,
 * which refills it over timeRestart. The button stays non-interactable for the whole
 * active-plus-cooldown cycle, so a second click cannot start overlapping coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Utils.Singleton;
using Level.Tutorial;
using UnityEngine.Events;

public class Abilities : MonoBehaviour
{
    [SerializeField] private float timeAction;
    [SerializeField] private float timeRestart;
    [SerializeField] private Image filling;
    [SerializeField] private Image mainImage;
    [SerializeField] private Sprite normal;
    [SerializeField] private Sprite select;
    public AbilitiesGrop grop;

    [SerializeField] private AudioData abilityActivated;
    [SerializeField] private AudioData abilityCooldown;
    
    [SerializeField] private ObjectProducerSpeedBonus objectProducerSpeedBonus;
    [SerializeField] private AudioData abilityDeactivated;

    private Button butAbilities;



    void Start()
    {
        butAbilities = GetComponent<Button>();

        // Only one listener is added, based on grop as it is at Start; a grop value matching none
        // of the cases leaves the button with no click handler.
        switch(grop)
        {
            case AbilitiesGrop.QuickLikeABunny:
                butAbilities.onClick.AddListener(SelectButQuickLikeABunny);
                break;
            case AbilitiesGrop.TurnUpTheHeat:
                butAbilities.onClick.AddListener(SelectButTurnUpTheHeat);
                break;
            case AbilitiesGrop.MoneyMakeMoney:
                butAbilities.onClick.AddListener(SelectButMoneyMakeMoney);
                break;
        }
    }

    void SelectButQuickLikeABunny()
    {
        SceneSingleton<AudioManager>.Instance.PlaySound(null, abilityActivated);
        StartCoroutine(StartAbilities());
        // The player effect gets the same duration as the drain animation, so the visual and the
        // speed boost end together.
        SceneSingleton<PlayerController>.Instance.AbilitiesSpeed(timeAction);

        // Also asks the tutorial system to show something; the payload value is passed as it
        // stands.
        SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, 250));
    }

    void SelectButTurnUpTheHeat()
    {
        SceneSingleton<AudioManager>.Instance.PlaySound(null, abilityActivated);
        objectProducerSpeedBonus.Activate();
        StartCoroutine(StartAbilities());
    }

    void SelectButMoneyMakeMoney()
    {
        SceneSingleton<AudioManager>.Instance.PlaySound(null, abilityActivated);
        // Only clients present at click time are affected; clients spawned later during timeAction
        // keep their normal speed.
        foreach (var item in FindObjectsOfType<Client>())
        {
            item.AbilitiesSpeedWorking(timeAction);
        }

        StartCoroutine(StartAbilities());
    }

    IEnumerator StartAbilities()
    {
        // Replace sprite
        mainImage.sprite = select;
        butAbilities.interactable = false;

        float time = 0;
        float progress = 0;

        // Using <= keeps looping until elapsed time passes timeAction. For example, with
        // timeAction 2, fill is 0.5 after 1 second and reaches 0 at the end.
        while(time <= timeAction)
        {
            time += Time.deltaTime;
            progress = time / timeAction;
            filling.fillAmount = 1 - progress;

            yield return null;
        }
        SceneSingleton<AudioManager>.Instance.PlaySound(null, abilityDeactivated);
        // The cooldown starts only after the active phase finishes, so the total lockout is
        // roughly timeAction + timeRestart.
        StartCoroutine(RestartAbilities());
    }

    IEnumerator RestartAbilities()
    {
        float time = 0;
        float progress = 0;

        while (time <= timeRestart)
        {
            time += Time.deltaTime;
            progress = time / timeRestart;
            // The fill grows back from 0 to 1 over timeRestart, mirroring the drain.
            filling.fillAmount = progress;

            yield return null;
        }

        SceneSingleton<AudioManager>.Instance.PlaySound(null, abilityCooldown);
        // Re-enabling here is the only place the button becomes clickable again after use.
        butAbilities.interactable = true;
        mainImage.sprite = normal;
    }
}
