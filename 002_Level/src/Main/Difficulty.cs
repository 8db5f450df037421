/*
 * Two toggles mirror a persistent resource in the active profile, where 0 is easy and 1 is normal,
 * and the label shows the matching localized string. Apply writes the choice both as the profile's
 * difficulty and as that resource. CheckToggle refreshes the panel art and label, and tells a
 * LevelCheckStar in the scene, if one exists.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;

namespace Main
{
	using Profile;

	public class Difficulty : Window
	{
		[SerializeField]
		private TextMeshProUGUI textDifficulty = default;	
		[SerializeField, LocalizationKey]
		private string keyEasy;
		[SerializeField, LocalizationKey]
		private string keyNormal;
		[SerializeField]
		private Image panel;

		[SerializeField]
		private Sprite spriteEasy,
					   spriteNormal;
		[SerializeField]
		private Toggle _easyTogggle;
		[SerializeField]
		private Toggle _normalTogggle;
		[SerializeField] private Belmera.Game.Resources.Resource resourceSave = default;
		

		private void Start()
		{
			UpdateToggles();
			CurrentText();
		}

		public override void Show()
		{
			base.Show();

			UpdateToggles();
			CheckToggle();
			CurrentText();
		}

		public void Apply()
		{
			// Easy maps to 0 and any other state to 1. The second call stores the same value as a
			// resource, and that call also saves the whole profile.
			SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SetGameMode(_easyTogggle.isOn ? 0 : 1);
			SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SavePersistentResourceCount(resourceSave.name, _easyTogggle.isOn ? 0 : 1);
		}

		public void CheckToggle()
		{
			panel.sprite = !_easyTogggle.isOn ? spriteEasy : spriteNormal;
			CurrentText();

			//для тьюта на сложности
			FindObjectOfType<LevelCheckStar>()?.CurrentSpriteDifficulty(_easyTogggle.isOn);
		}

		private void UpdateToggles()
		{
			var profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
			// A stored value other than 0 or 1 leaves both toggles off, and the label then falls
			// to the normal text.
			_easyTogggle.isOn = profile.GetPersistentResourceCount(resourceSave.name) == 0f;
			_normalTogggle.isOn = profile.GetPersistentResourceCount(resourceSave.name) == 1f;
		}

		private void CurrentText()
		{
			// The label is optional; without it the toggles still work and only the text update is
			// skipped.
			if (textDifficulty == null)
				return;
			
			textDifficulty.text = _easyTogggle.isOn == true ? SceneSingleton<LocalizationManager>.Instance.GetString(keyEasy) :
				SceneSingleton<LocalizationManager>.Instance.GetString(keyNormal);
		}

		public override void Close()
		{
			base.Close();
			CurrentText();
		}
	}
}
