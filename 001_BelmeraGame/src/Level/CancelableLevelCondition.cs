using System;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Level condition kind for goals; it is met the same way as any level condition.
    /// </summary>
    [Serializable]
    public class CancelableLevelCondition : LevelCondition
    {
    }
}
