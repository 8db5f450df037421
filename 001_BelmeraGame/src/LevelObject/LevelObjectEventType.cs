namespace Belmera.Game.LevelObject
{
    public enum LevelObjectEventType
    {
        /// <summary>
        /// The object entered a state; listeners read it from CurrentStateName.
        /// </summary>
        StateChanged,
        Disabled,
        Destroyed,
        /// <summary>
        /// The left mouse button was released over the object it was pressed on.
        /// </summary>
        LevelObjectLeftClickUp,
        /// <summary>
        /// A worker took a task on the object and is on its way.
        /// </summary>
        CurrentObject
    }
}
