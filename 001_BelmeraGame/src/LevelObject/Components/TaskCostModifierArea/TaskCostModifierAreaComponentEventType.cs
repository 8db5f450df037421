/*
 * Event subtypes of the task cost modifier area; Modified is the only one.
 */
namespace Belmera.Game.LevelObject.Components.TaskCostModifierArea
{
    public enum TaskCostModifierAreaComponentEventType
    {
        Modified
    }
}
