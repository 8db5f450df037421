/*
 * Pause menu window: showing it pauses the level and closing it resumes. Losing application focus
 * outside the editor opens it.
 */
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using Belmera.Game.Level;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Level
{
	public class LevelMenu : Window
	{
		[SerializeField]
		private Window _optionsWindow;

		public override void Show()
		{
			base.Show();

			Belmera.Game.Level.Level.Instance.Paused = true;
		}

		public override void Close()
		{
			base.Close();
			Belmera.Game.Level.Level.Instance.Paused = false;
		}

		public void Options()
		{
			_optionsWindow.Show();
		}

		public void Restart()
		{
			Belmera.Game.Level.Level.Instance.Paused = true;
			// The current scene is reloaded by name, and the level stays paused until it is
			// replaced.
			SceneSwitcher.Instance.SwitchScene(SceneManager.GetActiveScene().name);
		}

        private void OnApplicationFocus(bool hasFocus)
        {
	        if (!Belmera.Game.Level.Level.Instance.Paused && !hasFocus && !Application.isEditor)
	        {
		        Show();
	        }

	        // Every running tween is forced to its end, with callbacks, on any focus change,
	        // whether focus is gained or lost.
	        DOTween.CompleteAll(true);
        }
    }
}
