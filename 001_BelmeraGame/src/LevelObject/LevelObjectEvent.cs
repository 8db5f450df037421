using Belmera.Common.Events;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// Event naming a level object and what happened to it.
    /// </summary>
    public class LevelObjectEvent : BaseEvent<LevelObjectEventType, LevelObject>
    {
        public LevelObjectEvent(LevelObjectEventType eventSubtype, LevelObject target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
