/*
 * Asset holding the tuning for one level: star thresholds, customer timing and type odds, active
 * table count, ingredient groups, ability flags, and links to price, slot, speed and audio
 * configs. Inspector fields store percentages from 0 to 100, and the matching properties divide
 * them by 100, so callers get fractions. It reports unlimited resources and no win, lose or dialog
 * conditions, and it exposes its own tutorial list as the tutorial conditions.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Audio;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;
using Level.Tutorial;

namespace Level
{
	[CreateAssetMenu(menuName = "Tasty-Secrets/LevelConfig")]
	public class TastySecretsLevelConfig : LevelConfig
	{
		[Header("Цель для победы")]
		public Goal goal;

		/// <summary>
		/// The star threshold arrays are handed out unchanged through Money, LevelwaitTime and
		/// Dishes; callers get the array itself, not a copy.
		/// </summary>
		[SerializeField]
		private int[] moneyStar;
		[SerializeField]
		private int[] levelwaitTimeStar;
		[SerializeField]
		private int[] dishesStar;

		[Header("Время жизни клиента")]
		[SerializeField]
		private float wait;

		[Header("Wait Proportion")]
		[SerializeField, Range(0, 100)]
		private float waitProportion;

		[Header("Hunger Голод")]
		[SerializeField, Range(1, 3)]
		private float hunger;

		[Header("Spawn")]
		[SerializeField]
		private float timeSpawn;

		[Header("Humorist (Юморист) Вероятность")]
		[SerializeField, Range(0, 100)]
		private float probabilityHumorist;

		[Header("Grumbler (Ворчунья) Вероятность")]
		[SerializeField, Range(0, 100)]
		private float probabilityGrumbler;

		[Header("Critic  (Критик) Вероятность")]
		[SerializeField, Range(0, 100)]
		private float probabilityCritic;

		[Header("Idiot (Идиот) Вероятность")]
		[SerializeField, Range(0, 100)]
		private float probabilityIdiot;

		[Header("Количество активный столов на уровне 1 - 5")]
		[SerializeField, Range(1, 5)]
		private int countActivTables;

		[Header("Ingredients (Ингредиенты)")]
		[LabeledArray("Meal", "MealAdditive", "Dish", "Dessert", "DessertTopping", "Drink", "DrinkFreezer")]
		[SerializeField]
		private List<ResourceBelongsToGroup> lisResourceLevel;

		[Header("Блюдо с собой")]
		[SerializeField, Range(0, 100)]
		private float myself;

		[Header("Номер Ресторана отсчет с 0")]
		[SerializeField, Range(0, 3)]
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

		[SerializeField]
		private List<Level.Tutorial.Tutorial> tutorials;

		public override bool ResourcesAreLimited => false;
		public override IEnumerable<string> CheatResourcesNames { get; }

		/// <summary>
		/// The win, lose and dialog properties each return an empty sequence rather than null.
		/// </summary>
		public override IEnumerable<LevelCondition> WinConditions => Enumerable.Empty<LevelCondition>();

		public override IEnumerable<LevelCondition> LoseConditions => Enumerable.Empty<LevelCondition>();

		public override IEnumerable<LevelCondition> Dialogs => Enumerable.Empty<LevelCondition>();
		public override IEnumerable<LevelCondition> Tutorials => tutorials;

		public int[] Money
		{
			get { return moneyStar; }
		}
		public int[] LevelwaitTime
		{
			get { return levelwaitTimeStar; }
		}
		public int[] Dishes
		{
			get { return dishesStar; }
		}

		public float Wait
		{
			get { return wait; }
		}

		/// <summary>
		/// For example, 35 in the inspector reads as 0.35.
		/// </summary>
		public float WaitProportion
		{
			get { return waitProportion * 0.01f; }
		}

		public float Hunger
		{
			get { return hunger; }
		}

		public float TimeSpawn
		{
			// Each read draws a new random value within 20% of the configured interval; with
			// timeSpawn 10, any float from 8 to 12. Store the result if one draw must be used
			// twice.
			get { return Random.Range(timeSpawn * 0.8f, timeSpawn * 1.2f); }
		}

		/// <summary>
		/// The four customer-type odds are separate sliders converted to fractions, and nothing
		/// here makes them sum to 1.
		/// </summary>
		public float ProbabilityHumorist
		{
			get { return probabilityHumorist * 0.01f; }
		}
		public float ProbabilityGrumbler
		{
			get { return probabilityGrumbler * 0.01f; }
		}
		public float ProbabilityCritic
		{
			get { return probabilityCritic * 0.01f; }
		}
		public float ProbabilityIdiot
		{
			get { return probabilityIdiot * 0.01f; }
		}

		public int CountActivTables
		{
			// The value is clamped again at read time, so a serialized 0 reads as 1 and a 7 reads
			// as 5.
			get { return Mathf.Clamp(countActivTables, 1, 5); }
		}

		public List<ResourceBelongsToGroup> LisResourceLevel
		{
			get { return lisResourceLevel; }
		}

		public float Myself
		{
			get { return myself * 0.01f; }
		}
		public int NumberRestaurant
		{
			get { return numberRestaurant; }
		}
		public int NumberLevel
		{
			get { return numberLevel; }
		}

		public bool QuickLikeABunny
		{
			get { return quickLikeABunny; }
		}
		public bool TurnUpTheHeat
		{
			get { return turnUpTheHeat; }
		}
		public bool MoneyMakeMoney
		{
			get { return moneyMakeMoney; }
		}
		public TastySecretsPriceConfig MoneyResource
		{
			get { return moneyResource; }
		}
		public TastySecretsSlotsConfig ConfigSlots
		{
			get { return configSlots; }
		}
		public TastySecretsSpeedWorkingConfig ConfigSpeed
		{
			get { return configSpeed; }
		}

		public List<AudioData> ListAudioData
		{
			get { return listAudioData; }
		}
	}
}
