using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.BonusActivator
{
    /// <summary>
    /// Event naming a bonus activator and what happened to it.
    /// </summary>
    public class BonusActivatorComponentEvent :
        BaseEvent<BonusActivatorComponentEventType, BonusActivatorComponent>
    {
    }
}
