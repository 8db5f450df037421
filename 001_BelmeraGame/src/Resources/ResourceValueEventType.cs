namespace Belmera.Game.Resources
{
    public enum ResourceValueEventType
    {
        /// <summary>
        /// The count of the entry changed.
        /// </summary>
        Changed
    }
}
