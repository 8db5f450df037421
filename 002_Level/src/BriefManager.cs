/*
 * Drives the pre-level brief window, a Window subclass. SelectBrief sets the background for normal
 * or hard difficulty and a localized title carrying the level number. SelectStar fills three
 * threshold texts and picks one goal text and icon by goal index. Callers set both before the
 * window is used, and attach their own start behaviour through StartGame, while cancel is wired
 * internally to Close.
 */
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
using Belmera.Common.Localization;

/// <summary>
/// Brief manager.
/// </summary>
public class BriefManager : Window
{
    /// <summary>
    /// Выбор сложности бэка.
    /// </summary>
    [SerializeField] private Image backGround;
    /// <summary>
    /// SelectBrief picks between these two sprites from its isHard flag.
    /// </summary>
    [SerializeField] private Sprite normal;
    [SerializeField] private Sprite hard;

    /// <summary>
    /// The localized string for this key may contain the token %tempNumber%, which SelectBrief
    /// swaps for the level number.
    /// </summary>
    [SerializeField, LocalizationKey] private string keyNameBrief;
    [SerializeField] private TextMeshProUGUI nameBrief;    

    /// <summary>
    /// Filled in order from countStar[0], [1] and [2], so SelectStar needs an array of at least
    /// three values.
    /// </summary>
    [SerializeField] private TextMeshProUGUI textStar_1;
    [SerializeField] private TextMeshProUGUI textStar_2;
    [SerializeField] private TextMeshProUGUI textStar_3;
    [SerializeField] private Image[] imageStar;

    /// <summary>
    /// The selected goal sprite is applied to every entry of imageStar, not to a single image.
    /// </summary>
    [SerializeField] private Sprite goalMoney;
    [SerializeField] private Sprite goalLevelWaitTime;
    [SerializeField] private Sprite goalDishes;
    [SerializeField] private TextMeshProUGUI description;  
    [SerializeField, LocalizationKey] private string nameMoney;
    [SerializeField, LocalizationKey] private string nameTime;
    [SerializeField, LocalizationKey] private string nameDishes;

    [SerializeField] private Button start;
    [SerializeField] private Button cancel;

    /// <summary>
    /// Gets the start game.
    /// </summary>
    public Button StartGame { get { return start; } }

    private void Start()
    {
        // The listener is added once in Start, so every cancel click closes the window.
        cancel.onClick.AddListener(() => { Close(); });
    }   

    /// <summary>
    /// Выбор бэка.
    /// </summary>
    public void SelectBrief(bool isHard, int numberLevel)
    {
        backGround.sprite = isHard ? hard : normal;
        // Replace swaps every occurrence of the token, e.g. numberLevel 7 turns "Level
        // %tempNumber%" into "Level 7".
        nameBrief.text = LocalizationManager.Instance.GetString(keyNameBrief).Replace("%tempNumber%", numberLevel.ToString());        
    }  
    
    /// <summary>
    /// Выбор звезд.
    /// </summary>
    public void SelectStar(int[] countStar, int goallevel)
    {
        // On an int, "f0" prints the whole number without decimals or group separators, e.g. 1500
        // gives "1500".
        textStar_1.text = countStar[0].ToString("f0");
        textStar_2.text = countStar[1].ToString("f0");
        textStar_3.text = countStar[2].ToString("f0");

        // Only goallevel 0, 1 and 2 are handled; any other value leaves description unchanged and
        // assigns null to every star image.
        Sprite sprite = null;
        switch(goallevel)
        {
            case 0:
                description.text = LocalizationManager.Instance.GetString(nameMoney);
                sprite = goalMoney;
                break;
            case 1:
                description.text = LocalizationManager.Instance.GetString(nameTime);
                sprite = goalLevelWaitTime;
                break;
            case 2:
                description.text = LocalizationManager.Instance.GetString(nameDishes);
                sprite = goalDishes;
                break;
        }

        // All star images share the one goal icon chosen above.
        for (int i = 0; i < imageStar.Length; i++)
        {
            imageStar[i].sprite = sprite; 
        }
    }
}
