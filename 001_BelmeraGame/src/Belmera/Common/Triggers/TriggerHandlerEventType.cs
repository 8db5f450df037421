namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Every name other than Triggered is the same value under the name one of the listeners uses.
    /// </summary>
    public enum TriggerHandlerEventType
    {
        Triggered,
        Activate = Triggered,
        Activated = Triggered,
        AfkMarkReached = Triggered,
        Done = Triggered,
        InTrigger = Triggered,
        OnTrigger = Triggered,
        Pushed = Triggered,
        TRIGGER_ENTER = Triggered
    }
}
