using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// The mouse entering, leaving or clicking a level object.
    /// </summary>
    public class LevelMouseEvent : BaseEvent<LevelMouseEventType, MonoBehaviour>
    {
        public LevelMouseEvent(LevelMouseEventType eventSubtype, MonoBehaviour target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
