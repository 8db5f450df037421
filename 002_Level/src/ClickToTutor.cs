/*
 * Opens the assigned tutorial-complete panel whenever this object receives a pointer click through
 * Unity's event system.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Belmera.Game.Level;
using Belmera.Utils.Singleton;

public class ClickToTutor : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private PanelTutorialComplete _panelTutorialComplete;
    public void OnPointerClick(PointerEventData eventData)
    {
        _panelTutorialComplete.Show();
    }
}
