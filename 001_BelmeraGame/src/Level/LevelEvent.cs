using Belmera.Common.Events;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Event of the level's lifecycle.
    /// </summary>
    public class LevelEvent : BaseEvent<LevelEventType, Level>
    {
        public LevelEvent(LevelEventType eventSubtype, Level target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
