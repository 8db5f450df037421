using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Belmera.Common;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;


using Belmera.Game;
using Belmera.Game.LevelObject;
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;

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
