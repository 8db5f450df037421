namespace Belmera.Common.Triggers
{
    /// <summary>
    /// A running trigger: Start begins listening, Stop ends it.
    /// </summary>
    public interface ITriggerHandler
    {
        void Start();
        void Stop();
    }
}
