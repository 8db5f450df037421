using Belmera.Common.Events;

namespace Belmera.Common.Localization
{
    /// <summary>
    /// Tells listeners that localized content changed, so they can redraw it.
    /// </summary>
    public class LocalizationEvent : BaseEvent<LocalizationEventType, LocalizationManager>
    {
        public LocalizationEvent(LocalizationEventType eventSubtype)
        {
            EventSubtype = eventSubtype;
        }
    }
}
