/*
 * Scene-wide greeting label. On init it reads the localized template once, then replaces
 * %PLAYER_NAME% with the active profile's name, or clears the text when the name is empty. Call
 * UpdatePlayerName after the profile changes.
 */
using TMPro;
using UnityEngine;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;

namespace Main
{
	public class PlayerName : SceneSingleton<PlayerName>
	{
		[SerializeField, LocalizationKey]
		private string _helloTextKey;

		private string _helloText;
		private TextMeshProUGUI _text;

		protected override void Init()
		{
			_text = GetComponent<TextMeshProUGUI>();
			_helloText = SceneSingleton<LocalizationManager>.Instance.GetString(_helloTextKey);
			UpdatePlayerName();
		}

		public void UpdatePlayerName()
		{
			var playerName = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().PlayerName;
			_text.text = string.IsNullOrEmpty(playerName) ? "" : _helloText.Replace("%PLAYER_NAME%", playerName);
		}
	}
}
