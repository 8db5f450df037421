/*
 * Event whose target is a tutorial's index in the level config and whose subtype says what
 * happened to it.
 */
using Belmera.Common.Events;
using UnityEngine;

namespace Level.Tutorial
{
    public class TutorialEvent : BaseEvent<TutorialEventType, int>
    {
        public TutorialEvent(TutorialEventType subtype, int target)
        {
            Target = target;
            EventSubtype = subtype;
        }
    }
}
