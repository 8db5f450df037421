namespace Level
{
    /// <summary>
    /// What a level's stars are earned for.
    /// </summary>
    public enum Goal
    {
        money,
        levelWaitTime,
        dishes
    }
}
