/*
 * Subtypes of LevelConditionEvent; Completed is the only one declared.
 */
namespace Belmera.Game.Level
{
    public enum LevelConditionEventType
    {
        Completed
    }
}
