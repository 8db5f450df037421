using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using Belmera.Common.Localization;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Splash manager.
/// </summary>
public class SplashManager : MonoBehaviour
{
    /// <summary>
    /// The main menu SCENE.
    /// </summary>
    public const string MAIN_SCENE = "MainMenu";

    /// <summary>
    /// The logo.
    /// </summary>
    [SerializeField] private Image _logo;

    /// <summary>
    /// The splashes.
    /// </summary>
    private Queue<SplashImage> _splashes;

    /// <summary>
    /// The splash coroutine.
    /// </summary>
    private Coroutine _splashCoroutine;

    /// <summary>
    /// The can skip.
    /// </summary>
    private bool _canSkip;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        _canSkip = true;

        // Profile type must be initialized before it is fetched and activated on the next line.
        Profile.TastySecretsPlayerProfile.Initialize();

        ProfileManager.Instance.SetActiveProfile<Profile.TastySecretsPlayerProfile>(ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().PlayerName);

        ScreensizeManager.SetWindowTitle(LocalizationManager.Instance.GetString("application_name"));
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        _splashes = new Queue<SplashImage>();
        // Each line is "image;duration;stretch". A line starting with # is a comment, an empty
        // line is skipped, and the duration is read with a dot as the decimal separator.
        var lines = File.ReadAllLines(Path.Combine(Path.Combine(Application.streamingAssetsPath, "Splash"), "config.csv"));
        foreach (var line in lines)
        {
            if (line.Length > 0 && line[0] != '#')
            {
                var split = line.Split(';');
                var splashImage = new SplashImage
                {
                    ImageName = split[0],
                    Duration = float.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture),
                    Stretch = bool.Parse(split[2]),
                };
                _splashes.Enqueue(splashImage);
            }
        }
        // Kept so a click can stop the loading before the sequence starts.
        _splashCoroutine = StartCoroutine(LoadSplashes(_splashes));
    }

    /// <summary>
    /// Loads the splashes.
    /// </summary>
    /// <returns>The splashes.</returns>
    /// <param name="splashes">Splashes.</param>
    private IEnumerator LoadSplashes(IEnumerable<SplashImage> splashes)
    {
        foreach (var splash in splashes)
        {
            // Loads all images from StreamingAssets before any is shown, so the first splash waits
            // for the whole set.
            var localFile = new WWW("file://" + Path.Combine(Application.streamingAssetsPath, "Splash/" + splash.ImageName));
            yield return localFile;

            var tex = localFile.texture;

            splash.Image = Sprite.Create(tex as Texture2D, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }

        _splashCoroutine = StartCoroutine(ShowNextSplash());
    }

    /// <summary>
    /// Clicks the splash.
    /// </summary>
    public void ClickSplash()
    {
        // Blocks repeat clicks until the 0.2 s fade below has finished.
        if (!_canSkip) return; // защита от спама

        _canSkip = false;

        if (_splashCoroutine != null)
        {
            StopCoroutine(_splashCoroutine);
        }

        StartCoroutine(ShowNextSplashClick());
    }

    /// <summary>
    /// Shows the next splash click.
    /// </summary>
    /// <returns>The next splash click.</returns>
    private IEnumerator ShowNextSplashClick()
    {
        _logo.DOFade(0, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // Restarts loading over the remaining queue.
        _splashCoroutine = StartCoroutine(LoadSplashes(_splashes));
        _canSkip = true;
    }

    /// <summary>
    /// Shows the next splash.
    /// </summary>
    /// <returns>The next splash.</returns>
    private IEnumerator ShowNextSplash()
    {
        // Dequeuing empties the queue as splashes are shown; a restart after a click therefore
        // only continues with the ones still queued.
        while (_splashes.Count > 0)
        {
            var nextSplash = _splashes.Dequeue();

            _logo.sprite = nextSplash.Image;
            if (nextSplash.Stretch)
            {
                _logo.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (transform as RectTransform).rect.width);
                _logo.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (transform as RectTransform).rect.height);
            }
            else
            {
                _logo.SetNativeSize();
            }
            // Alpha is reset to zero before the fade so the tween starts from a known colour.
            _logo.color = new Color(1f, 1f, 1f, 0f);

            _logo.DOFade(1, 0.5f);

            yield return new WaitForSeconds(nextSplash.Duration);

            _logo.DOFade(0, 0.5f);
            // Waits 1 s although the fade takes 0.5 s, leaving a 0.5 s blank gap between splashes.
            yield return new WaitForSeconds(1f);
        }

        SceneSwitcher.Instance.SwitchScene(MAIN_SCENE);
    }

    /// <summary>
    /// Splash image.
    /// </summary>
    private class SplashImage
    {
        /// <summary>
        /// The name of the image.
        /// </summary>
        public string ImageName;

        /// <summary>
        /// The duration.
        /// </summary>
        public float Duration;

        /// <summary>
        /// The image.
        /// </summary>
        public Sprite Image;

        /// <summary>
        /// The stretch.
        /// </summary>
        public bool Stretch;
    }
}
