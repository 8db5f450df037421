namespace Level.Tutorial
{
    /// <summary>
    /// Tutorial event indexes raised by game moments rather than by a hint; kept apart from the
    /// hint indexes of a level's tutorial list.
    /// </summary>
    public enum TutorialState
    {
        MakeOrder = 1000
    }
}
