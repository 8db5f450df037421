/*
 * A level tile on the meta map. Awake picks the easy or normal config pair from the profile's
 * difficulty, shows the level number and the stars saved under resourceLevel's name, and makes a
 * click open the brief panel filled with this level's goal and thresholds. That click also makes
 * StartLevel the brief's start handler, which hands the configs and this tile to MetaMapManager
 * and switches scene. Difficulty changes re-pick the configs through the profile's static
 * onDifficulty event, which OnDestroy removes again.
 */
using Level;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MetaMapsLevel : MonoBehaviour
{
    /// <summary>
    /// Awake fills this from the active automatic config, or else the manual one; it stays 0 when
    /// neither is set.
    /// </summary>
    [HideInInspector] public int number;
    [FormerlySerializedAs("text")] [SerializeField] private TextMeshProUGUI textNumberLevel;

    [Header("Ресурс отвечающий за Уровень")]
    [SerializeField] private Resource resourceLevel;

    public Resource ResourceLevel
    {
        get => resourceLevel;
        set => resourceLevel = value;
    }

    [Header("Нормал")]
    [SerializeField] private TastySecretsLevelConfig config;

    [SerializeField] private LevelConfig_Manual configManual;

    [Header("Легко")]
    [SerializeField] private TastySecretsLevelConfig config_Easy;
    [SerializeField] private LevelConfig_Manual configManual_Easy;

    [SerializeField] private string nameLoadingScene = string.Empty;

    [SerializeField] private List<Image> listStar;
    [SerializeField] private Sprite lockedSprite;

    [Header("Открытый уровень")]
    [SerializeField] private List<Sprite> listOpenSprite;
    private Button startBrief;
    private BriefManager briefManager;
    /// <summary>
    /// GetComponentsInChildren lists this object's own Image first when it has one, which is why
    /// SetLocked skips index 0.
    /// </summary>
    private List<Image> listAllImages;
    /// <summary>
    /// Only CurrentDifficulty sets these. Either of the pair may be null, and the code always
    /// checks temp_config first.
    /// </summary>
    private TastySecretsLevelConfig temp_config;
    private LevelConfig_Manual tempConfig_Manual;

    private void Awake()
    {
        // Tiles with no resourceLevel skip all setup, so startBrief and listAllImages stay null
        // and SetLocked or SelectOpenSprite must not be called on them.
        if (resourceLevel == null)
        {
            return;
        }

        startBrief = GetComponent<Button>();
        briefManager = FindObjectOfType<BriefManager>();
        listAllImages = new List<Image>();
        listAllImages.AddRange(GetComponentsInChildren<Image>());
        // Must run before the number is read below, since it fills the temp configs.
        CurrentDifficulty();

        if (temp_config != null)
        {
            number = temp_config.NumberLevel;
        }
        else if (tempConfig_Manual != null)
        {
            number = tempConfig_Manual.NumberLevel;
        }
        textNumberLevel.text = number.ToString("F0");

        // Each click makes this tile's StartLevel the shared start button's only listener. The
        // isStartLevel flag makes repeated presses load the scene only once.
        startBrief.onClick.AddListener(() =>
        {
            briefManager.Show();
            var profile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
            briefManager.SelectBrief(profile.GameModeDifficulty == 1, number);
            // Passes the threshold array for the level's goal and that goal's index: 0, 1 or 2.
            briefManager.SelectStar(CalculateConfig(), CalculateGoalLevel());
            briefManager.StartGame.onClick.RemoveAllListeners();
            briefManager.StartGame.onClick.AddListener(StartLevel);
        });

        TastySecretsPlayerProfile tastySecretsPlayerProfile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        // The cast truncates the stored value. The loop shows the first countStar stars, so the
        // count must not exceed listStar's length.
        int countStar = (int)tastySecretsPlayerProfile.GetPersistentResourceCount(resourceLevel.name);

        for (int i = 0; i < countStar; i++)
        {
            listStar[i].gameObject.SetActive(true);
        }

        // The event is static, so without the removal in OnDestroy a destroyed tile would stay
        // subscribed.
        TastySecretsPlayerProfile.onDifficulty += CurrentDifficulty;
    }

    public void SetLocked()
    {
        startBrief.image.sprite = lockedSprite;
        startBrief.enabled = false;
        textNumberLevel.gameObject.SetActive(false);

        // Starts at 1 so the first image in listAllImages stays visible.
        for (int i = 1; i < listAllImages.Count; i++)
        {
            listAllImages[i].gameObject.SetActive(false);
        }
    }

    public void SelectOpenSprite()
    {
        SpriteState spriteState = startBrief.spriteState;
        // listOpenSprite needs at least three entries: normal, highlighted and pressed.
        startBrief.image.sprite = listOpenSprite[0];
        spriteState.highlightedSprite = listOpenSprite[1];
        spriteState.pressedSprite = listOpenSprite[2];
        // SpriteState is a struct, so the edited copy must be assigned back to take effect.
        startBrief.spriteState = spriteState;
    }

    public int GetCountResourceVictory()
    {
        TastySecretsPlayerProfile tastySecretsPlayerProfile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        return (int)tastySecretsPlayerProfile.GetPersistentResourceCount(resourceLevel.name);
    }

    public int GetStarLevel()
    {
        // Returns 1 if any star is active and enabled, not the number of stars.
        for (int i = 0; i < listStar.Count; i++)
        {
            if (listStar[i].isActiveAndEnabled)
            {
                return 1;
            }
        }
        return 0;
    }

    public void SetCountResourceVictory(int countStar)
    {
        TastySecretsPlayerProfile profileResourceLevel = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        // Using the stored count as the minimum means a saved result is never lowered, and the cap
        // is 3. For example, with 2 stored, a new 1 saves 2 and a new 5 saves 3.
        profileResourceLevel.SavePersistentResourceCount(resourceLevel.name, Mathf.Clamp(countStar, profileResourceLevel.GetPersistentResourceCount(resourceLevel.name), 3));
        ProfileManager.Instance.SaveActiveProfile();
    }

    private int[] CalculateConfig()
    {
        // The automatic config wins over the manual one. With neither set, GetGoalLevel gives
        // money and null is returned.
        switch (GetGoalLevel())
        {
            case Goal.money:
                if (temp_config != null)
                {
                    return temp_config.Money;
                }
                if (tempConfig_Manual != null)
                {
                    return tempConfig_Manual.Money;
                }
                break;
            case Goal.levelWaitTime:
                if (temp_config != null)
                {
                    return temp_config.LevelwaitTime;
                }
                if (tempConfig_Manual != null)
                {
                    return tempConfig_Manual.LevelwaitTime;
                }
                break;
            case Goal.dishes:
                if (temp_config != null)
                {
                    return temp_config.Dishes;
                }
                if (tempConfig_Manual != null)
                {
                    return tempConfig_Manual.Dishes;
                }
                break;
        }
        return null;
    }

    private int CalculateGoalLevel()
    {
        switch (GetGoalLevel())
        {
            case Goal.money:
                return 0;
            case Goal.levelWaitTime:
                return 1;
            case Goal.dishes:
                return 2;
        }

        // Returned for any other Goal value.
        return -1;
    }

    private Goal GetGoalLevel()
    {
        if(temp_config!=null)
        {
            return temp_config.goal;
        }
        else if(tempConfig_Manual!=null)
        {
            return tempConfig_Manual.goal;
        }
        return Goal.money;
    }

    private void StartLevel()
    {
        // isStartLevel is never reset, so a tile starts its level at most once.
        if (isStartLevel)
        {
            return;
        }

        isStartLevel = true;

        // The configs and the tile are handed over before the scene switch is requested.
        SceneSingleton<MetaMapManager>.Instance.SetConfig(temp_config, tempConfig_Manual);
        SceneSingleton<MetaMapManager>.Instance.SetLevel(this);
        SceneSingleton<SceneSwitcher>.Instance.SwitchScene(nameLoadingScene);
    }

    private void CurrentDifficulty()
    {
        var profile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        // Difficulty 0 picks the easy pair; any other value picks the normal pair.
        if (profile.GameModeDifficulty == 0)
        {
            temp_config = config_Easy;
            tempConfig_Manual = configManual_Easy;
        }
        else
        {
            temp_config = config;
            tempConfig_Manual = configManual;
        }
    }

    private void OnDestroy()
    {
        TastySecretsPlayerProfile.onDifficulty -= CurrentDifficulty;
    }

    bool isStartLevel = false;
}
