using Belmera.Common;
using Belmera.Common.Windows;
using Belmera.Common.Effects.Data;
using Belmera.Common.Effects;
using Belmera.Common.Effects.Base;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using UnityEngine.EventSystems;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;
using TMPro;

using Belmera.Controllers.Base;
using Belmera.Controllers.Views;

using Belmera.Common.Localization;

using Belmera.Game;
using Belmera.Game.Core;
using Belmera.Game.Level;
using Belmera.Game.Conditions;
using Belmera.Game.Difficulties;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelGoal;
using Belmera.Game.LevelEnd;
using Belmera.Game.Session;
using Belmera.Game.Queue;
using Belmera.Game.Queue.Conditions;
using Belmera.Game.Effects;
using Belmera.Game.Game;
using Belmera.Game.Match;

using Belmera.Game.Progression;
using Belmera.Game.Resources;
using Belmera.Game.Nodes;

using Belmera.Game.Grid;
using Belmera.Game.Grid.Materials;
using Belmera.Game.Grid.Directions;
using Belmera.Game.Grid.Base;
using Belmera.Game.Grid.ZDepth;
using Belmera.Game.Grid.View;
using Belmera.Game.Grid.View.Data;

using Belmera.Game.BonusTimer;

using Belmera.Game.Wallet;
using Belmera.Game.LevelObject.Components.AnimationComponent;
using Belmera.Game.TaskManagement;
using Belmera.Game.LevelObject.Components.AudioComponent;
using static Belmera.Game.TaskManagement.TaskManager;
using Belmera.Common.Audio;
using TMPro;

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
    /// <summary>
    /// Localization key for the text shown by Show; SetLocalization later overwrites it with a
    /// fixed key.
    /// </summary>
    [SerializeField, LocalizationKey] private string keyGoldLocked;
    public override void Show()
    {
        base.Show();
        textGoldLocked.text = LocalizationManager.Instance.GetString(keyGoldLocked);
    }
    public void SetLocalization()
    {
        // Replaces the text that Show set from keyGoldLocked, so calling this right after Show
        // decides the final text.
        textGoldLocked.text = LocalizationManager.Instance.GetString("UI_bonus_levels_unlock");
    }
}
