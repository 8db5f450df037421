/*
 * State type of the task cost modifier component; it declares no members.
 */
namespace Belmera.Game.LevelObject.Components.TaskCostModifier
{
    public enum TaskCostModifierComponentStateType
    {
    }
}
