using Belmera.Common;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using UnityEngine.EventSystems;

using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;
using TMPro;



using Belmera.Game;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;

using Belmera.Game.Resources;



using Belmera.Game.TaskManagement;
using Belmera.Game.LevelObject.Components.AudioComponent;
using static Belmera.Game.TaskManagement.TaskManager;
using Belmera.Common.Audio;

using Belmera.Utils.Singleton;
using DG.Tweening;

/// <summary>
/// Episode.
/// </summary>
public class Episode : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// The name scene resourece.
    /// </summary>
    [SerializeField] private string nameResource_0 = String.Empty;
    [SerializeField] private string nameResource_1 = String.Empty;

    /// <summary>
    /// The name scene episode.
    /// </summary>
    [SerializeField] private string nameSceneEpisode;

    /// <summary>
    /// Name episode.
    /// </summary>
    [SerializeField] private TextMeshProUGUI nameEpisode;

    /// <summary>
    /// Image locked episode.
    /// </summary>
    [SerializeField] private Image lockedEpisode;

    /// <summary>
    /// Locked background episode.
    /// </summary>
    [SerializeField] private Image disableBackGroundEpisode;

    /// <summary>
    /// The button comics.
    /// </summary>
    [SerializeField] private Button butComics_0;
    [SerializeField] private Button butComics_1;

    /// <summary>
    /// Click locked.
    /// </summary>
    [SerializeField] private ClickLocked clickLocked;

    /// <summary>
    /// The player profile.
    /// </summary>
    private Profile.TastySecretsPlayerProfile profile;

    /// <summary>
    /// The start button.
    /// </summary>
    private Button startEpisode;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        profile = ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>();
        // The Button must sit on the same GameObject; EnableEpisode and the hover handler use it
        // without a null check.
        startEpisode = GetComponent<Button>();

        // Unlock state must be applied before the click handlers are wired, and both need profile,
        // so these run after it is fetched.
        CalculateEpisode();
        CalculateButtonComics();
    }

    /// <summary>
    /// Enables the episode.
    /// </summary>
    [UnityEngine.ContextMenu("EnableEpisode")]
    public void EnableEpisode()
    {
        // Returns quietly when the view references are unassigned, leaving the button
        // non-interactive.
        if (nameEpisode == null || lockedEpisode == null || disableBackGroundEpisode == null)
        {
            return;
        }

        nameEpisode.gameObject.SetActive(true);
        lockedEpisode.gameObject.SetActive(false);
        disableBackGroundEpisode.gameObject.SetActive(false);

        startEpisode.interactable = true;

        if (clickLocked != null)
        {
            // The persistent "clickLocked" counter makes the unlock popup appear at most once per
            // profile.
            if (profile.GetPersistentResourceCount("clickLocked") != 0)
            {
                return;
            }

            // Saved before the popup is shown, so leaving mid-popup still counts as having seen
            // it.
            profile.SavePersistentResourceCount("clickLocked", 1);

            clickLocked.Show();
            clickLocked.SetLocalization();
        }
    }

    /// <summary>
    /// Calculates the episode.
    /// </summary>
    private void CalculateEpisode()
    {
        // An episode is unlocked when the profile holds a nonzero count under this GameObject's
        // name, so the object name acts as a save key.
        if (profile.GetPersistentResourceCount(name) != 0)
        {
            EnableEpisode();
        }

        // These two scene names get a comic played first on the first start; every other episode
        // loads its scene directly.
        if (nameSceneEpisode == "1_Panel_Level_Restaurant")
        {
            startEpisode.onClick.AddListener(OnStartEpisode_1);
        }
        else if (nameSceneEpisode == "4_Panel_Level_Restaurant")
        {
            startEpisode.onClick.AddListener(OnStartEpisode_4);
        }
        else
        {
            startEpisode.onClick.AddListener(LoadingScene);
        }
    }

    /// <summary>
    /// Raises the start episode 1 event.
    /// </summary>
    private void OnStartEpisode_1()
    {
        // смотрим коммикс, если не просматривали ранее
        if (profile.GetPersistentResourceCount("Comics_1_Dublicate") == 0)
        {
            // The comic scene is loaded instead of the episode; a nonzero count for the comic's
            // name skips it next time.
            SceneSwitcher.Instance.SwitchScene("Comics_1_Dublicate");
        }
        else
        {
            LoadingScene();
        }
    }

    /// <summary>
    /// Raises the start episode 4 event.
    /// </summary>
    private void OnStartEpisode_4()
    {
        // смотрим коммикс, если не просматривали ранее
        if (profile.GetPersistentResourceCount("Comics_5_Dublicate") == 0)
        {
            SceneSwitcher.Instance.SwitchScene("Comics_5_Dublicate");
        }
        else
        {
            LoadingScene();
        }
    }

    /// <summary>
    /// Loadings the scene.
    /// </summary>
    private void LoadingScene()
    {
        SceneSwitcher.Instance.SwitchScene(nameSceneEpisode);
    }

    /// <summary>
    /// Calculates the button comics.
    /// </summary>
    private void CalculateButtonComics()
    {
        // Each comic button stays visible only when its resource name has a nonzero count in the
        // profile.
        if (butComics_0 != null && profile.GetPersistentResourceCount(nameResource_0) == 0)
        {
            butComics_0.gameObject.SetActive(false);
        }
        if (butComics_1 != null && profile.GetPersistentResourceCount(nameResource_1) == 0)
        {
            butComics_1.gameObject.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Locked episodes do not enlarge on hover; exit always scales back to 1 in case a tween
        // was running.
        if (startEpisode.interactable)
        {
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(1.015f, 0.2f));
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1f, 0.1f));
    }
}
