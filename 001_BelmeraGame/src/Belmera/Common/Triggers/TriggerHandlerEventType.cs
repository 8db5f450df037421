/*
 * Subtypes of TriggerHandlerEvent; Triggered, its only value, marks a fired trigger.
 */
namespace Belmera.Common.Triggers
{
    public enum TriggerHandlerEventType
    {
        Triggered
    }
}
