/*
 * Window listing player profiles on a fixed set of toggle rows, with add, delete and switch
 * actions. UpdateUI maps names onto rows by index and ticks the active profile. Delete and switch
 * read the chosen name back from the row's text and then refresh the player name. A switch also
 * reapplies the new profile's volumes and cursor mode.
 */
using GameCursor;
using Main;
using Belmera.Common.Audio;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Main
{
	public class Profiles : Window
	{
		[SerializeField]
		private GameObject[] _playerStrings;
		[SerializeField]
		private Button _addPlayer;
		[SerializeField]
		private Button _deletePlayer;
		[SerializeField]
		private ToggleGroup _toggleGroup;

		public override void Show()
		{
			base.Show();
			UpdateUI();
		}

		public void UpdateUI()
		{
			List<string> names = ProfileManager.Instance.GetProfileNames();

			// Adding is possible only while a free row exists, and deleting only while at least
			// two profiles remain.
			_addPlayer.interactable = names.Count < _playerStrings.Length;
			_deletePlayer.interactable = names.Count > 1;
			for (int i = 0; i < _playerStrings.Length; i++)
			{
				GameObject player = _playerStrings[i];
				if (i < names.Count)
				{
					player.SetActive(true);
					player.GetComponentInChildren<TextMeshProUGUI>().text = names[i];
					player.GetComponent<Toggle>().isOn = ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().PlayerName == names[i];
				}
				else
				{
					player.GetComponent<Toggle>().isOn = false;
					player.SetActive(false);
				}
			}
		}

		public void DeleteSelectedPlayer()
		{
			// Only the first ticked row is deleted; if none is ticked, nothing is deleted, but the
			// name and rows are still refreshed.
			foreach (GameObject player in _playerStrings)
			{
				if (player.GetComponent<Toggle>().isOn)
				{
					ProfileManager.Instance.DeleteProfile<Profile.TastySecretsPlayerProfile>(player.GetComponentInChildren<TextMeshProUGUI>().text);
					break;
				}
			}

			PlayerName.Instance.UpdatePlayerName();
			UpdateUI();
		}

		public void ChangeSelectedPlayer()
		{
			bool isFullScreen = ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().Fullscreen;
			// Only the first active toggle is used; if none is active, the current profile stays
			// and its settings are reapplied.
			foreach (Toggle toggle in _toggleGroup.ActiveToggles())
			{
				ProfileManager.Instance.SetActiveProfile<Profile.TastySecretsPlayerProfile>(toggle.GetComponentInChildren<TextMeshProUGUI>().text);

				break;
			}

			AudioManager.Instance.SetSoundVolume(ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().SoundVolume);
			AudioManager.Instance.SetMusicVolume(ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().MusicVolume);
			CursorManager.Instance.UpdateSystemCursor();
			Close();
	
			// The player name is refreshed only when the newly active profile is not flagged as
			// corrupted.
			if (!ProfileManager.CurrentProfileCorrupted)
			{
				PlayerName.Instance.UpdatePlayerName();
			}
		}
	}
}
