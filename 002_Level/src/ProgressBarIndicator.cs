/*
 * Shows a progress bar for the ObjectProducerComponent on this object or a parent, driven by
 * ObjectProducerEvents. StartState shows the bar empty, UpdateProgress copies the producer's
 * Progress into the fill, and CompleteState hides it. Events from other producers are ignored.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarIndicator : MonoBehaviour
{
    [SerializeField] private GameObject progressBar;
    [SerializeField] private Image filling;

    private LevelObject levelObject;
    private ObjectProducerComponent objectProducer;

    private void Start()
    {
        objectProducer = GetComponentInParent<ObjectProducerComponent>();
        EventManager.Instance.AddEventListener<ObjectProducerEvent>(OnProducerComponentEvent);
    }
  
    private void OnProducerComponentEvent(ObjectProducerEvent obj)
    {
        // GetComponentInParent also checks this object itself; events for any other producer stop
        // here.
        if (obj.Target != objectProducer)
        {
            return;
        }
        switch (obj.EventSubtype)
        {
            case ObjectProducerEventType.StartState:
                progressBar.SetActive(true);
                filling.fillAmount = 0;
                break;
            case ObjectProducerEventType.UpdateProgress:
                // Progress is used directly as fillAmount, which Image clamps to the range 0 to 1.
                filling.fillAmount = obj.Target.Progress;
                break;
            case ObjectProducerEventType.CompleteState:
                progressBar.SetActive(false);
                break;
        }
    }
    private void OnDestroy()
    {
        // Unsubscribes so a destroyed bar gets no more events; the ?. skips this when no
        // EventManager is left.
        EventManager.Instance?.RemoveEventListener<ObjectProducerEvent>(OnProducerComponentEvent);
    }
}
