namespace Level.Tutorial
{
    /// <summary>
    /// Tutorial event indexes passed where a hint index is expected, so they are plain ints.
    /// </summary>
    public static class TutorialOpenType
    {
        public const int EnterTrigger = 3000;
    }
}
