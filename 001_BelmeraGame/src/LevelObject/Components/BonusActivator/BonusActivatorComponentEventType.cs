/*
 * Subtypes of BonusActivatorComponentEvent; the enum declares no members.
 */
namespace Belmera.Game.LevelObject.Components.BonusActivator
{
    public enum BonusActivatorComponentEventType
    {
    }
}
