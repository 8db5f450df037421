/*
 * Subtypes of LevelMouseEvent; LevelObject sends LabelClicked on a completed click.
 */
namespace Belmera.Game.Level
{
    public enum LevelMouseEventType
    {
        Enter,
        Exit,
        LabelClicked
    }
}
