using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Belmera.Common;
using Belmera.Common.Audio;
using Belmera.Common.Effects;
using Belmera.Common.Effects.Base;
using Belmera.Common.Effects.Data;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;

using Belmera.Controllers.Base;
using Belmera.Controllers.Views;

using Belmera.Game;
using Belmera.Game.BonusTimer;
using Belmera.Game.Core;
using Belmera.Game.Conditions;
using Belmera.Game.Difficulties;
using Belmera.Game.LevelEnd;
using Belmera.Game.LevelGoal;
using Belmera.Game.LevelObject;
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components.AnimationComponent;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Game.Effects;
using Belmera.Game.Game;
using Belmera.Game.Grid;
using Belmera.Game.Grid.Materials;
using Belmera.Game.Grid.Base;
using Belmera.Game.Grid.View;
using Belmera.Game.Grid.View.Data;
using Belmera.Game.Nodes;
using Belmera.Game.Match;
using Belmera.Game.Queue;
using Belmera.Game.Queue.Conditions;
using Belmera.Game.Resources;
using Belmera.Game.Session;
using Belmera.Game.TaskManagement;
using Belmera.Game.Wallet;

/// <summary>
/// Button click sound.
/// </summary>
public class ButtonClickSound : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler
{
    /// <summary>
    /// The data for hover sound.
    /// </summary>
    [SerializeField]    
    private AudioData _audioDataHover;

    /// <summary>
    /// The data for click sound.
    /// </summary>
    [SerializeField]    
    private AudioData _audioDataClick;

    /// <summary>
    /// Click event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // No source object is passed, so where the sound plays is left to AudioManager; an
        // unassigned AudioData is passed through as null.
        AudioManager.Instance.PlaySound(null, _audioDataClick);
    }

    /// <summary>
    /// Hober event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Plays on every pointer enter, including while the button is non-interactable.
        AudioManager.Instance.PlaySound(null, _audioDataHover);
    }
}
