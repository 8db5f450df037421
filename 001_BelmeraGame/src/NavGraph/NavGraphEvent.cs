using Belmera.Common.Events;

namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// Event naming the navigation graph and what happened to it.
    /// </summary>
    public class NavGraphEvent : BaseEvent<NavGraphEventType, NavGraph>
    {
        public NavGraphEvent(NavGraphEventType eventSubtype, NavGraph target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
