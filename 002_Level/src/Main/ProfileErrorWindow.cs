/*
 * Polls the static corrupted-profile flag every frame. When the flag is set, it shows the
 * localized message with the corrupted name, switches to an empty-named profile and clears the
 * flag, so it opens once per occurrence.
 */
using UnityEngine;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using TMPro;

namespace Main
{
	public class ProfileErrorWindow : Window
	{
		[SerializeField]
		private TextMeshProUGUI _text;

		[SerializeField, LocalizationKey]
		private string _textKey;

		void Update()
		{
			if (!ProfileManager.CurrentProfileCorrupted)
			{
				return;
			}

			var text = SceneSingleton<LocalizationManager>.Instance.GetString(_textKey);
			text = text.Replace("%PLAYER_NAME%", ProfileManager.CorruptedProfileName);

			_text.text = text;

			SceneSingleton<ProfileManager>.Instance.SetActiveProfile<Profile.TastySecretsPlayerProfile>("");
			ProfileManager.CurrentProfileCorrupted = false;
			Show();
		}
	}
}
