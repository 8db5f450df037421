/*
 * Trigger asset that matches a tutorial event only when its target index equals the configured
 * index. This method does not check the event subtype.
 */
using Belmera.Common.Events;
using Belmera.Common.Triggers;
using UnityEngine;

namespace Level.Tutorial
{
    [CreateAssetMenu(menuName = "Tasty_Secrets_Tutor/Triggers/Tutorial")]
    public class TutorialTrigger : Trigger<TutorialEvent, TutorialEventType, int>
    {
        /// <summary>
        /// Compared with the index that the tutorial UI puts in each Show or Hide event.
        /// </summary>
        [SerializeField] private int _tutorialIndex;
        
        public override bool EventFitsConditions(TutorialEvent triggerEvent, TriggerHandler<TutorialEvent, TutorialEventType, int> triggerHandler)
        {
            return triggerEvent.Target == _tutorialIndex;
        }
    }
}
