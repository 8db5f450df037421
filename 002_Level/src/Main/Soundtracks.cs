/*
 * Menu windows for previewing bundled soundtracks and wallpapers and for copying them into a
 * folder under the user's documents. Soundtracks and Wallpapers build the target path and hand it
 * to their confirmation window. That window shows the localized prompt with the path filled in
 * and, on Ok, calls back into the overload that creates the folder and copies the file.
 * Soundtracks crossfades between the main track and one preview track; Wallpapers loads every jpg
 * from streaming assets on Awake and cycles through them.
 */
using Belmera.Common.Localization;
using Belmera.Common.Audio;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using System.IO;
using TMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Main
{
	public class SoundtrackConfirmation : Window
	{
		[SerializeField]
		private Soundtracks _soundtracks;
		[SerializeField]
		private TextMeshProUGUI _text;

		[SerializeField, LocalizationKey]
		private string _localeKey;

		private string _documentPath;
		/// <summary>
		/// Show stores the path and index and Ok consumes them, so Show(path, index) must run
		/// before Ok.
		/// </summary>
		private int _trackIndex;

		public void Show(string path, int trackIndex)
		{
			Show();

			_documentPath = path;
			_trackIndex = trackIndex;

			string text = LocalizationManager.Instance.GetString(_localeKey);
			// The path appears in the prompt only where the localized string contains the %PATH%
			// token.
			text = text.Replace("%PATH%", path);

			_text.text = text;
		}

		public void Ok()
		{
			_soundtracks.SaveTrack(_trackIndex, _documentPath);

			Close();
		}
	}

	public class Soundtracks : Window
	{
		[Serializable]
		private struct ButtonState
		{
			public Sprite NormalSprite;
			public SpriteState SpriteState;
		}

		[SerializeField]
		private AudioClip _mainTrack;
		[SerializeField]
		private AudioClip[] _tracks;
		[SerializeField]
		private Button[] _playPauseButtons;
		[SerializeField]
		private string[] _trackNames;
		[SerializeField]
		private ButtonState _playsSpriteState;
		[SerializeField]
		private ButtonState _pauseSpriteState;
		[SerializeField]
		private SoundtrackConfirmation _confirmationWindow;

		/// <summary>
		/// A value of -1 means no preview is playing and the main track is on.
		/// </summary>
		private int _currentPlaying = -1;

		public override void Close()
		{
			base.Close();

			_currentPlaying = -1;
			AudioManager.Instance.PlayMusic(_mainTrack, MusicSwitchType.CrossFade, 1f);
			UpdateIcons();
		}

		public void PlayPause(int trackIndex)
		{
			// Pressing the playing track's button again returns to the main track; any other index
			// switches the preview to that track.
			if (_currentPlaying == trackIndex)
			{
				_currentPlaying = -1;
				AudioManager.Instance.PlayMusic(_mainTrack, MusicSwitchType.CrossFade, 1f);
			}
			else
			{
				_currentPlaying = trackIndex;
				AudioManager.Instance.PlayMusic(_tracks[trackIndex], MusicSwitchType.CrossFade, 1f);
			}

			UpdateIcons();
		}

		public void SaveTrack(int trackIndex)
		{
			string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// On macOS this code treats the MyDocuments result as the home folder and appends
			// Documents.
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
				documentsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Documents");

			string gameFolder = Application.productName;
			// Every character that is not a letter, digit or whitespace is removed so the product
			// name can serve as a folder name; for example "Game: Part 2!" becomes "Game Part 2".
			// Walking backwards keeps the remaining indexes valid after each removal.
			for (int i = gameFolder.Length - 1; i >= 0; --i)
			{
				if (!char.IsLetterOrDigit(gameFolder[i]) && !char.IsWhiteSpace(gameFolder[i]))
				{
					gameFolder = gameFolder.Remove(i, 1);
				}
			}

			documentsPath = Path.Combine(documentsPath, gameFolder);

			_confirmationWindow.Show(documentsPath, trackIndex);
		}

		public void SaveTrack(int trackIndex, string documentsPath)
		{
			if (!Directory.Exists(documentsPath))
				Directory.CreateDirectory(documentsPath);

			string sourcePath = Path.Combine(Application.streamingAssetsPath, "Soundtrack", _trackNames[trackIndex]);
			// The source file is found by name at the same index in _trackNames, so its entries
			// must line up with _tracks and the buttons. Any existing copy is overwritten.
			File.Copy(sourcePath, Path.Combine(documentsPath, _trackNames[trackIndex]), true);
		}

		private void UpdateIcons()
		{
			for (int i = 0; i < _playPauseButtons.Length; i++)
			{
				Button button = _playPauseButtons[i];
				bool isPlaying = i == _currentPlaying;
				// Only the playing track's button shows pause sprites; with -1, every button shows
				// play sprites.
				button.GetComponent<Image>().sprite = isPlaying ? _pauseSpriteState.NormalSprite : _playsSpriteState.NormalSprite;
				button.spriteState = isPlaying ? _pauseSpriteState.SpriteState : _playsSpriteState.SpriteState;
			}
		}
	}

	public class WallpaperConfirmation : Window
	{
		[SerializeField]
		private Wallpapers _wallpapers;
		[SerializeField]
		private TextMeshProUGUI _text;

		[SerializeField, LocalizationKey]
		private string _localeKey;

		private string _documentPath;

		public void Show(string path)
		{
			Show();

			_documentPath = path;

			string text = LocalizationManager.Instance.GetString(_localeKey);
			text = text.Replace("%PATH%", path);

			_text.text = text;
		}

		public void Ok()
		{
			_wallpapers.SaveWallpaper(_documentPath);

			Close();
		}
	}

	public class Wallpapers : Window
	{
		[SerializeField]
		private Image _image;
		[SerializeField]
		private WallpaperConfirmation _confirmationWindow;

		private string[] _wallpapersNames;
		private Sprite[] _wallpapers;

		private int _currentIndex;

		private void Awake()
		{
			string filesPath = Path.Combine(Application.streamingAssetsPath, "Wallpapers");
			// Only files whose name ends in jpg, in any letter case, are kept. Their full paths
			// also serve as the copy sources when saving.
			_wallpapersNames = Directory.GetFiles(filesPath, "*.*").Where(file => file.ToLower().EndsWith("jpg")).ToArray();

			// Entries stay null until the coroutine has loaded their file.
			_wallpapers = new Sprite[_wallpapersNames.Length];

			StartCoroutine(LoadImages());
		}

		private IEnumerator LoadImages()
		{
			for (int i = 0; i < _wallpapersNames.Length; ++i)
			{
				string path = _wallpapersNames[i];
				WWW localFile = new WWW("file://" + path);

				yield return localFile;

				Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				localFile.LoadImageIntoTexture(texture);

				Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
				_wallpapers[i] = sprite;

				EventManager.Instance.DispatchEvent(new LocalizationEvent(LocalizationEventType.LocalizationUpdated));
			}
		}

		public override void Show()
		{
			base.Show();

			ShowCurrent();
		}

		public void Scroll(int direction)
		{
			_currentIndex += direction;
			// Scrolling wraps around: with three images, stepping forward from index 2 gives 0,
			// and stepping back from 0 gives 2.
			if (_currentIndex < 0)
				_currentIndex = _wallpapersNames.Length - 1;
			else if (_currentIndex > _wallpapersNames.Length - 1)
				_currentIndex = 0;

			ShowCurrent();
		}

		public void SaveWallpaper()
		{
			string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
				documentsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Documents");

			string gameFolder = Application.productName;
			for (int i = gameFolder.Length - 1; i >= 0; --i)
			{
				if (!char.IsLetterOrDigit(gameFolder[i]) && !char.IsWhiteSpace(gameFolder[i]))
				{
					gameFolder = gameFolder.Remove(i, 1);
				}
			}

			documentsPath = Path.Combine(documentsPath, gameFolder);

			_confirmationWindow.Show(documentsPath);
		}

		public void SaveWallpaper(string documentsPath)
		{
			if (!Directory.Exists(documentsPath))
				Directory.CreateDirectory(documentsPath);

			// The wallpaper selected when Ok is pressed is copied under its own file name,
			// overwriting any file of that name.
			File.Copy(_wallpapersNames[_currentIndex], Path.Combine(documentsPath, Path.GetFileName(_wallpapersNames[_currentIndex])), true);
		}

		private void ShowCurrent()
		{
			_image.preserveAspect = true;
			_image.sprite = _wallpapers[_currentIndex];
		}
	}
}
