/*
 * Shows a localized notice in a Window. Show sets the text from the inspector key, while
 * SetLocalization overwrites it with a fixed key. Episode calls Show and then SetLocalization, so
 * the fixed-key text is what stays visible there.
 */
using Belmera.Common;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using UnityEngine.EventSystems;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;
using TMPro;


using Belmera.Common.Localization;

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
/// Click locked.
/// </summary>
public class ClickLocked : Window
{
    /// <summary>
    /// Text locked.
    /// </summary>
    [SerializeField] private TextMeshProUGUI textGoldLocked;
    [SerializeField, LocalizationKey] private string keyGoldLocked;
    /// <summary>
    /// base.Show runs before the text is set.
    /// </summary>
    public override void Show()
    {
        base.Show();
        textGoldLocked.text = LocalizationManager.Instance.GetString(keyGoldLocked);
    }
    public void SetLocalization()
    {
        // The fixed key ignores keyGoldLocked and replaces whatever text Show set.
        textGoldLocked.text = LocalizationManager.Instance.GetString("UI_bonus_levels_unlock");
    }
}
