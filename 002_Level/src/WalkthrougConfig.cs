/*
 * Builds the localized description of a level's guest settings and writes it into a text field.
 * The asset holds only localization keys: most are in pairs, a label key and a value key.
 * SelectConfigLevel looks up every key through the scene's LocalizationManager each time it is
 * called and writes the result into the given TextMeshProUGUI. Nothing is cached, so the text
 * follows the language active at the moment of the call.
 */
using System;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

[CreateAssetMenu(menuName = "Tasty-Secrets/WalkthrougConfig")]
public class WalkthrougConfig : ScriptableObject
{
    /// <summary>
    /// The string for this key may contain "%tempNumber%", which is replaced by the level number;
    /// without it the string is shown unchanged.
    /// </summary>
    [SerializeField] [LocalizationKey] private string keyLevelToBonus;

    [Header("Проходимость гостей")] [SerializeField] [LocalizationKey]
    private string keyHunger;

    /// <summary>
    /// Each amount or odds key is shown after its label key, separated by one space.
    /// </summary>
    [SerializeField] [LocalizationKey] private string keyHungerAmount;

    [Header("Нетерпиливость гостей")] [SerializeField] [LocalizationKey]
    private string keyImpatience;

    [SerializeField] [LocalizationKey] private string keyImpatienceAmount;

    [Header("Блюд у гостя")] [SerializeField] [LocalizationKey]
    private string keyDishes;

    [SerializeField] [LocalizationKey] private string keyDishesAmount;

    [Header("Юморист")] [SerializeField] [LocalizationKey]
    private string keyHumorist;

    [SerializeField] [LocalizationKey] private string keyHumoristOdds;

    [Header("Ворчунья")] [SerializeField] [LocalizationKey]
    private string keyGrumbler;

    [SerializeField] [LocalizationKey] private string keyGrumblerOdds;

    [Header("Критик")] [SerializeField] [LocalizationKey]
    private string keyCritic;

    [SerializeField] [LocalizationKey] private string keyCriticOdds;

    [Header("Идиот")] [SerializeField] [LocalizationKey]
    private string keyIdiot;

    [SerializeField] [LocalizationKey] private string keyIdiotOdds;

    [Header("Совет")] [SerializeField] [LocalizationKey]
    private string keyAdvice;

    /// <summary>
    /// Second advice line, shown directly under the one for keyAdvice.
    /// </summary>
    [SerializeField] [LocalizationKey] private string keyAdvice_0;

    /// <summary>
    /// numberLevel is put into the text as given, with no formatting, so the caller decides how the
    /// number looks.
    /// </summary>
    public void SelectConfigLevel(TextMeshProUGUI text, string numberLevel)
    {
        var textLevelToBonus = SceneSingleton<LocalizationManager>.Instance.GetString(keyLevelToBonus).Replace("%tempNumber%", numberLevel);
        var textHunger = SceneSingleton<LocalizationManager>.Instance.GetString(keyHunger) + " " +
                         SceneSingleton<LocalizationManager>.Instance.GetString(keyHungerAmount);

        var textImpatience = SceneSingleton<LocalizationManager>.Instance.GetString(keyImpatience) + " " +
                             SceneSingleton<LocalizationManager>.Instance.GetString(keyImpatienceAmount);

        var textDishes = SceneSingleton<LocalizationManager>.Instance.GetString(keyDishes) + " " +
                         SceneSingleton<LocalizationManager>.Instance.GetString(keyDishesAmount);

        var textHumorist = SceneSingleton<LocalizationManager>.Instance.GetString(keyHumorist) + " " +
                           SceneSingleton<LocalizationManager>.Instance.GetString(keyHumoristOdds);

        var textGrumbler = SceneSingleton<LocalizationManager>.Instance.GetString(keyGrumbler) + " " +
                           SceneSingleton<LocalizationManager>.Instance.GetString(keyGrumblerOdds);

        var textCritic = SceneSingleton<LocalizationManager>.Instance.GetString(keyCritic) + " " +
                         SceneSingleton<LocalizationManager>.Instance.GetString(keyCriticOdds);

        var textIdiot = SceneSingleton<LocalizationManager>.Instance.GetString(keyIdiot) + " " +
                        SceneSingleton<LocalizationManager>.Instance.GetString(keyIdiotOdds);

        // The two advice entries are shown alone, with no value string after them.
        var textAdvice = SceneSingleton<LocalizationManager>.Instance.GetString(keyAdvice);

        var textAdvice_0 = SceneSingleton<LocalizationManager>.Instance.GetString(keyAdvice_0);

        // The result is eight lines (level bonus, then hunger through idiot), a blank line, and
        // the two advice lines; any earlier content of the text field is replaced.
        text.text = textLevelToBonus + "\n" +
                    textHunger + "\n" +
                    textImpatience + "\n" +
                    textDishes + "\n" +
                    textHumorist + "\n" +
                    textGrumbler + "\n" +
                    textCritic + "\n" +
                    textIdiot + "\n\n" +
                    textAdvice + "\n" +
                    textAdvice_0;
    }
}
