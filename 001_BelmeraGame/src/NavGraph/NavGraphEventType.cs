namespace Belmera.Game.NavGraph
{
    public enum NavGraphEventType
    {
        /// <summary>
        /// A point was switched on or off, so paths may have changed.
        /// </summary>
        Changed
    }
}
