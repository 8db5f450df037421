using Belmera.Common.Events;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Event naming a level condition and what happened to it.
    /// </summary>
    public class LevelConditionEvent : BaseEvent<LevelConditionEventType, LevelCondition>
    {
        public LevelConditionEvent(LevelConditionEventType eventSubtype, LevelCondition target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
