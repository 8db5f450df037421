/*
 * Names a player profile. On start the window appears only when no profile is active and none is
 * flagged corrupted, and only once the preloader is hidden. OK is enabled just for a non-blank
 * name that matches no existing profile, ignoring case. Creating a player renames the unnamed
 * active profile or switches to a profile under the new name, refreshes the greeting, stores the
 * tutorial resource as 1 and opens the difficulty window.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;

namespace Main
{
	public class NewPlayerWindow : Window
	{
		[SerializeField]
		private TMP_InputField _inputField;

		[SerializeField]
		private Button _cancelButton;
		[SerializeField]
		private Button _okButton;
		[SerializeField] private Difficulty difficulty = default;

		void Start()
		{
			if (string.IsNullOrEmpty(SceneSingleton<ProfileManager>.Instance.ActiveProfileName) && !ProfileManager.CurrentProfileCorrupted)
			{
				StartCoroutine(DelayedShow());
			}
		}

		private IEnumerator DelayedShow()
		{
			// Wait while the preloader is visible
			while (SceneSingleton<Preloader>.Instance.gameObject.activeInHierarchy)
			{
				// Polls ten times a second rather than every frame.
				yield return new WaitForSeconds(0.1f);
			}

			// Set delay between preloader disappearance and this window showing
			yield return new WaitForSeconds(0.3f);
			Show();
		}

		public override void Show()
		{
			base.Show();

			UpdateButtons();

			// An unnamed profile gets the localized default name to edit; a named one starts the
			// field empty, so the user types a different name.
			_inputField.text = string.IsNullOrEmpty(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().PlayerName) ? SceneSingleton<Belmera.Common.Localization.LocalizationManager>.Instance.GetString("player") : "";
		}

		public void OnInputChange()
		{
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			// Cancel is offered only when the active profile already has a name to keep.
			_cancelButton.interactable = !string.IsNullOrEmpty(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().PlayerName);
			_okButton.interactable = !string.IsNullOrWhiteSpace(_inputField.text) && SceneSingleton<ProfileManager>.Instance.GetProfileNames().All(n => !string.Equals(n, _inputField.text, System.StringComparison.CurrentCultureIgnoreCase));
		}

		public void CreatePlayer()
		{
			if (string.IsNullOrEmpty(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().PlayerName))
			{
				// The first naming reuses the active unnamed profile instead of creating a second
				// one.
				SceneSingleton<ProfileManager>.Instance.RenameActiveProfile(_inputField.text);
			}
			else
			{
				SceneSingleton<ProfileManager>.Instance.SetActiveProfile<Profile.TastySecretsPlayerProfile>(_inputField.text);
			}

			SceneSingleton<PlayerName>.Instance.UpdatePlayerName();

			SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().SavePersistentResourceCount("tutorial",1);
			Close();

			difficulty.Show();
		}
	}
}
