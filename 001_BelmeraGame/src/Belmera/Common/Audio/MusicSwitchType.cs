namespace Belmera.Common.Audio
{
    /// <summary>
    /// How a new music track replaces the one playing.
    /// </summary>
    public enum MusicSwitchType
    {
        Immediate,
        CrossFade
    }
}
