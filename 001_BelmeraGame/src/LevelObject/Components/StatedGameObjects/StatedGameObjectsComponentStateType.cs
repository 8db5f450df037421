/*
 * State type of the stated game objects component; it declares no members.
 */
namespace Belmera.Game.LevelObject.Components.StatedGameObjects
{
    public enum StatedGameObjectsComponentStateType
    {
    }
}
