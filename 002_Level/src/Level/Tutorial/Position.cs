namespace Level.Tutorial
{
    /// <summary>
    /// Which image slot of a hint window shows the hint's picture and text.
    /// </summary>
    public enum Position
    {
        Left,
        Center,
        Right
    }
}
