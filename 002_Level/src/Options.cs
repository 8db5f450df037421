/*
 * Binds the options window's sliders and toggles to the active player profile. Show records the
 * profile's current values so Discard can restore them. Each change handler writes the new value
 * into the profile and re-applies the active profile by its player name. It then pushes the change
 * to the matching scene manager: audio volumes, screen size for fullscreen, and the cursor manager
 * for the cursor. PanelTutorialComplete calls Initilization to resync the tutorial toggle after it
 * writes the tutorial flag.
 */
using UnityEngine;
using UnityEngine.UI;

using Belmera.Common.Profiles;
using Belmera.Common.Audio;
using GameCursor;
using Belmera.Utils.Singleton;
using Profile;

public class Options : Window
{
    [SerializeField]
    private Slider _soundSlider;
    [SerializeField]
    private Slider _musicSlider;
    [SerializeField]
    private Toggle _fullscreenToggle;
    [SerializeField]
    private Toggle _tutorialToggle;
    [SerializeField]
    private Toggle _cursorToggle;

    /// <summary>
    /// Snapshot taken on Show; Discard writes these back, so they must be read before any handler
    /// runs.
    /// </summary>
    private bool _initialFullscreen;
    private bool _initialTutorial;
    private bool _initialCursor;
    private float _initialSound;
    private float _initialMusic;

    public override void Show ()
    {
        base.Show ();

        TastySecretsPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();

        _initialMusic = profile.MusicVolume;
        _initialSound = profile.SoundVolume;
        _initialFullscreen = profile.Fullscreen;
        _initialCursor = profile.SystemCursor;

        _soundSlider.value = _initialSound;
        _musicSlider.value = _initialMusic;
        _fullscreenToggle.isOn = _initialFullscreen;
        // The cursor toggle is inverted against the profile: toggle on means SystemCursor is
        // false, and OnCursorChange applies the same inversion when writing back.
        _cursorToggle.isOn = !_initialCursor;

        Initilization();
    }

    public bool GetTutorToggle()
    {
        return _tutorialToggle.isOn;
    }

    public void Initilization()
    {
        TastySecretsPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();

        // The tutorial setting is stored as a persistent resource count, not a bool; any count
        // above 0 counts as enabled, and writers store 1 or 0.
        _initialTutorial = profile.GetPersistentResourceCount("tutorial") > 0;
        _tutorialToggle.isOn = _initialTutorial;
    }

    public void OnSoundChange(float value)
    {
        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SoundVolume = value;
        // The active profile is re-applied by its own player name after each edit, so the other
        // scene singletons read it with the new value in place.
        SceneSingleton<ProfileManager>.Instance.SetActiveProfile<TastySecretsPlayerProfile>(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().PlayerName);
        SceneSingleton<AudioManager>.Instance.SetSoundVolume (value);
    }

    public void OnMusicChange(float value)
    {
        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().MusicVolume = value;
        SceneSingleton<ProfileManager>.Instance.SetActiveProfile<TastySecretsPlayerProfile>(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().PlayerName);
        SceneSingleton<AudioManager>.Instance.SetMusicVolume (value);
    }

    public void OnFullscreenChange()
    {
        SceneSingleton<ProfileManager>.Instance.SetActiveProfile<TastySecretsPlayerProfile>(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().PlayerName);
        // The comparison is taken before the new value is written, so the screen is rebuilt only
        // when the toggle actually differs from the stored fullscreen flag.
        bool fullscreenChanged = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().Fullscreen != _fullscreenToggle.isOn;
        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().Fullscreen = _fullscreenToggle.isOn;
        SceneSingleton<ProfileManager>.Instance.SetActiveProfile<TastySecretsPlayerProfile>(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().PlayerName);
        if (!fullscreenChanged)
        {
            return;
        }

        SceneSingleton<ScreensizeManager>.Instance.CheckScreenSize();
    }

    public void OnTutorialChange()
    {
        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SavePersistentResourceCount("tutorial", _tutorialToggle.isOn ? 1 : 0);
        SceneSingleton<ProfileManager>.Instance.SetActiveProfile<TastySecretsPlayerProfile>(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().PlayerName);
    }

    public void OnCursorChange()
    {
        // Stores the negated toggle, keeping the inverted mapping used in Show.
        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SystemCursor = !_cursorToggle.isOn;
        SceneSingleton<ProfileManager>.Instance.SetActiveProfile<TastySecretsPlayerProfile>(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().PlayerName);
        SceneSingleton<CursorManager>.Instance.UpdateSystemCursor();
    }

    public void Discard()
    {
        TastySecretsPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();

        profile.SoundVolume = _initialSound;
        profile.MusicVolume = _initialMusic;
        profile.SystemCursor = _initialCursor;
        profile.SavePersistentResourceCount("tutorial", _initialTutorial ? 1 : 0);

        SceneSingleton<AudioManager>.Instance.SetSoundVolume(_initialSound);
        SceneSingleton<AudioManager>.Instance.SetMusicVolume(_initialMusic);
        SceneSingleton<CursorManager>.Instance.UpdateSystemCursor();

        // Fullscreen is restored only when it differs from the snapshot, so CheckScreenSize runs
        // only when the screen mode needs to change.
        if (_initialFullscreen != SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().Fullscreen)
        {
            profile.Fullscreen = _initialFullscreen;
            SceneSingleton<ScreensizeManager>.Instance.CheckScreenSize();
        }

        // Re-applies the profile once after all restored values are written, then closes the
        // window.
        SceneSingleton<ProfileManager>.Instance.SetActiveProfile<TastySecretsPlayerProfile>(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().PlayerName);
        Close();
    }
}
