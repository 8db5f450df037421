using Belmera.Common.Events;

namespace Belmera.Common.SceneManagement
{
    /// <summary>
    /// Step of a scene switch, with the load progress from 0 to 1.
    /// </summary>
    public class SceneSwitcherEvent : BaseEvent<SceneSwitcherEventType, SceneSwitcher>
    {
        public SceneSwitcherEvent(SceneSwitcherEventType eventSubtype, SceneSwitcher target, float progress)
        {
            EventSubtype = eventSubtype;
            Target = target;
            Progress = progress;
        }

        public float Progress { get; }
    }
}
