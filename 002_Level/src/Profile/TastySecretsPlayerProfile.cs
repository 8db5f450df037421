/*
 * Keeps spent stars, level results, persistent resources and achievements in two parallel slots,
 * and _gameMode picks the slot that every accessor reads or writes. A static initializer runs at
 * load. It sets the profile folder under the user's application data, or under Library/Application
 * Support on macOS, makes sure a profile is active and saves it. The difficulty chosen in the UI
 * is held in a separate field and announced through onDifficulty.
 */
using UnityEngine;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using System;
using System.Collections.Generic;
using System.IO;

namespace Profile
{
	[Serializable]
	public class TastySecretsPlayerProfile : PlayerProfile
	{
		/// <summary>
		/// Raised after SetGameMode stores a difficulty; listeners then read GameModeDifficulty.
		/// </summary>
		public static Action onDifficulty;


		private const string postfix = "CE";

		private int[] _starsConsumed;
		private int _gameMode; // 0 - effort, 1 - normal

		private List<LevelResult>[] _levelResults;
		private List<PeristentResource>[] _peristentResources;
		private List<string>[] _achievements;

		private static bool _initialized; // Flag to initialize only once

		private int gameMode_difficulty;

    [RuntimeInitializeOnLoadMethod ()]
		public static void Initialize ()
		{
		// Don't initialize this more then once

			if (_initialized)
			{
				return;
			}

            // Set the directory for the profile storage
            var profilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("DalvetraEntertainment", Path.Combine("TaldaRex", Path.Combine("BakingBustle", postfix))));

             // On macOS players and the macOS editor, the path is rebuilt under the per-user
             // Library support folder.
             if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor){
                 profilesPath = Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library", "Application Support", "DalvetraEntertainment", "TaldaRex", "BakingBustle", postfix });
             }

            ProfileManager.ProfilesPath = profilesPath;

		// Get the active profile and check if it's null, create new one in this case

			if (SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile> () == null)
			{
				SceneSingleton<ProfileManager>.Instance.SetActiveProfile<TastySecretsPlayerProfile>("");
			}

			// The flag is set before saving, so a repeated call returns early even if that save
			// throws.
			_initialized = true;
			SceneSingleton<ProfileManager>.Instance.SaveActiveProfile();
		}

		public int TotalStarsCount
		{
			get
			{
				var count = 0;
				// Counts only the current slot; for example, results of 3, 2 and 0 stars give 5.
				foreach (var result in _levelResults[_gameMode])
				{
					count += result.StarsCount;
				}

				return count;
			}
		}

		public int StarsConsumed
		{
			get
			{
				return _starsConsumed[_gameMode];
			}
		}

		public int GameMode
		{
			get
			{
				return _gameMode;
			}
		}

		public int GameModeDifficulty 
		{ 
			get => gameMode_difficulty;
		}


		public TastySecretsPlayerProfile()
		{
			// Both the difficulty and the slot index start at 1, the normal mode.
			gameMode_difficulty = 1;
			_gameMode = 1;

			// Every array holds exactly two slots, indexes 0 and 1, so the slot index must stay in
			// that range.
			_starsConsumed = new int[2];

			_achievements = new List<string>[2];
			_achievements[0] = new List<string>();
			_achievements[1] = new List<string>();

			_peristentResources = new List<PeristentResource>[2];
			_peristentResources[0] = new List<PeristentResource>();
			_peristentResources[1] = new List<PeristentResource>();

			_levelResults = new List<LevelResult>[2];
			_levelResults[0] = new List<LevelResult>();
			_levelResults[1] = new List<LevelResult>();
		}

		public void SetGameMode(int gameMode)
		{
			// Only the difficulty field changes here; _gameMode, which selects the data slot,
			// keeps its value.
			gameMode_difficulty = gameMode;
			onDifficulty?.Invoke();
		}

		public LevelResult GetLevelResult(string levelName)
		{
			foreach (var result in _levelResults[_gameMode])
			{
				if (result.LevelName == levelName)
				{
					return result;
				}
			}

			// An unknown name gets a result with no completion and zero stars. It is stored in the
			// current slot, so later calls return this same object.
			var newResult = new LevelResult { LevelName = levelName };
			_levelResults[_gameMode].Add(newResult);

			return newResult;
		}

		public override float GetPersistentResourceCount(string resourceName)
		{
			foreach (var resource in _peristentResources[_gameMode])
			{
				if (resource.Name == resourceName)
				{
					return resource.Count;
				}
			}

			// A resource never saved reads as 0, which the difficulty window shows as easy.
			return 0;
		}

		public void ConsumeStars(int count)
		{
			_starsConsumed[_gameMode] += count;
		}

		public override void SavePersistentResourceCount(string resourceName, float resourceCount)
		{
			var resourceFound = false;
			foreach (var resource in _peristentResources[_gameMode])
			{
				if (resource.Name == resourceName)
				{
					resource.Count = resourceCount;
					resourceFound = true;
					break;
				}
			}

			if (!resourceFound)
			{
				// Every call saves the whole active profile, so several writes in a row cause
				// several saves.
				_peristentResources[_gameMode].Add(new PeristentResource(resourceName, resourceCount));
			}

			SceneSingleton<ProfileManager>.Instance.SaveActiveProfile();
		}

		public bool IsAchievementComplete(string achievementName)
		{
			return _achievements[_gameMode].Contains(achievementName);
		}

		public void CompleteAchievement(string achievementName)
		{
			// Duplicates are skipped, so completing an achievement twice keeps one entry.
			if (!_achievements[_gameMode].Contains(achievementName))
			{
				_achievements[_gameMode].Add(achievementName);
			}
		}
	}
}
