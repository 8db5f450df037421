/*
 * Subtypes of LevelEvent; Level sends Started whenever Started is set true.
 */
namespace Belmera.Game.Level
{
    public enum LevelEventType
    {
        Started
    }
}
