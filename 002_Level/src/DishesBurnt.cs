/*
 * Shows a production progress bar for the ObjectProducerComponent on the same GameObject, and
 * starts a flicker animation when production nears the end. It listens to the scene-wide event
 * manager, so it hears the events of every producer and drops those from other producers. A
 * StartProduction event empties the bar and clears the flicker. Each UpdateProgressProduction
 * event copies Progress into the bar.
 */
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Producer;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class DishesBurnt : MonoBehaviour
{
    [SerializeField] private Animator animatorFilling;
    [SerializeField] private Image filling;
    private ObjectProducerComponent objectProducerComponent;
    private bool isAnimation;
    // Start is called before the first frame update
    void Start()
    {
        objectProducerComponent = GetComponent<ObjectProducerComponent>();
        SceneSingleton<Belmera.Common.Events.EventManager>.Instance.AddEventListener<ObjectProducerEvent>(OnProducerComponentEvent);

    }

    private void OnProducerComponentEvent(ObjectProducerEvent obj)
    {
        if (objectProducerComponent != obj.Target)
            return;

        if (obj.EventSubtype == ObjectProducerEventType.StartProduction)
        {
            // The fill and the flicker reset on each start, so every production can flicker again.
            filling.fillAmount = 0;
            animatorFilling.SetBool("Flicker", false);
            isAnimation = false;
        }

        if (obj.EventSubtype == ObjectProducerEventType.UpdateProgressProduction)
        {
            filling.fillAmount = objectProducerComponent.Progress;
            // The flicker fires once per production. With Progress at 0.85 the bool is set, and
            // isAnimation blocks further SetBool calls until the next StartProduction.
            if (filling.fillAmount >= 0.8f && !isAnimation)
            {
                animatorFilling.SetBool("Flicker", true);
                isAnimation = true;
            }
        }
    }
    
    private void OnDestroy()
    {
        SceneSingleton<Belmera.Common.Events.EventManager>.Instance?.RemoveEventListener<ObjectProducerEvent>(OnProducerComponentEvent);
    }

    
    
}
