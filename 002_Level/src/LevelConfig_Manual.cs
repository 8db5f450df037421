/*
 * Holds a hand-authored level as a ScriptableObject asset. It bundles the goal, thresholds in
 * star-named fields for money, wait time and dishes, the resources in each group, the restaurant
 * and level numbers, ability flags, the price, slot and speed configs, audio and tutorials. Its
 * ordered list of order entries drives ClientManager: the entry count sets the active tables, up
 * to 5, and each entry sets one client's spawn delay, wait and type. The base class overrides
 * report unlimited resources and no win, lose or dialog conditions.
 */
using Belmera.Game.Level;
using Belmera.Game.Resources;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Audio;
using Level.Tutorial;
using Belmera.Utils.Singleton;
using Belmera.Common.Profiles;
using UnityEngine;
using Belmera.Common;

[CreateAssetMenu(menuName = "Tasty-Secrets/LevelConfig_Manual")]
public class LevelConfig_Manual : LevelConfig
{
    [Header("Цель для победы")]
    public Level.Goal goal;

    /// <summary>
    /// Exposed as Money, LevelwaitTime and Dishes without copying. Callers therefore get the same
    /// arrays.
    /// </summary>
    [SerializeField] 
    private int[] moneyStar;
    [SerializeField]
    private int[] levelwaitTimeStar;
    [SerializeField]
    private int[] dishesStar;

    [Header("Ingredients (Ингредиенты)")]
    [LabeledArray(new string[] { "Meal", "MealAdditive", "Dish", "Dessert", "DessertTopping", "Drink", "DrinkFreezer"})]
    [SerializeField]
    private List<ResourceBelongsToGroup> lisResourceLevel; //Ресурсы принадлежащие уровню

    [Header("Номер Ресторана отсчет с 0")]
    [SerializeField]
    [Range(0, 3)]
    private int numberRestaurant;

    [Header("Номер уровня")]
    [SerializeField]
    private int numberLevel;

    [Header("Какие абилки нужны")]
    [SerializeField]
    private bool quickLikeABunny;
    [SerializeField]
    private bool turnUpTheHeat;
    [SerializeField]
    private bool moneyMakeMoney;

    [Header("Цена на блюда в ресторане ")]
    [SerializeField]
    private TastySecretsPriceConfig moneyResource;

    [Header("Конфиг Слотов")]
    [SerializeField]
    private TastySecretsSlotsConfig configSlots;

    [Header("Конфиг Скорости")]
    [SerializeField]
    private TastySecretsSpeedWorkingConfig configSpeed;

    [Header("Аудио")]
    [SerializeField]
    private List<AudioData> listAudioData;

    /// <summary>
    /// One entry per client, in spawn order. A manual level must have at least as many entries as
    /// the level's client count.
    /// </summary>
    [SerializeField]
    private List<OrderConfig> listOrderConfig; 

    [SerializeField]
    private List<Tutorial> tutorials;

    public override bool ResourcesAreLimited => false;
    public override IEnumerable<string> CheatResourcesNames { get;  }
    /// <summary>
    /// These return empty sequences, so none of these conditions come from this config.
    /// </summary>
    public override IEnumerable<LevelCondition> WinConditions => Enumerable.Empty<LevelCondition>();
    public override IEnumerable<LevelCondition> LoseConditions => Enumerable.Empty<LevelCondition>();
    public override IEnumerable<LevelCondition> Dialogs => Enumerable.Empty<LevelCondition>();
    /// <summary>
    /// Tutorial entries act as the level's tutorial conditions.
    /// </summary>
    public override IEnumerable<LevelCondition> Tutorials => tutorials;
    public int[] Money => moneyStar;
    public int[] LevelwaitTime => levelwaitTimeStar;
    public int[] Dishes => dishesStar;

    public List<ResourceBelongsToGroup> LisResourceLevel => lisResourceLevel;
    public int NumberRestaurant => numberRestaurant;
    public int NumberLevel => numberLevel;
    public bool QuickLikeABunny => quickLikeABunny;
    public bool TurnUpTheHeat => turnUpTheHeat;
    public bool MoneyMakeMoney => moneyMakeMoney;
    public TastySecretsPriceConfig MoneyResource => moneyResource;
    public TastySecretsSlotsConfig ConfigSlots => configSlots;
    public TastySecretsSpeedWorkingConfig ConfigSpeed => configSpeed;
    public List<AudioData> ListAudioData => listAudioData;
    public List<OrderConfig> ListOrderConfig => listOrderConfig;
}
