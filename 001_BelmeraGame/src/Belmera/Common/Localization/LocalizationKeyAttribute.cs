using UnityEngine;

namespace Belmera.Common.Localization
{
    /// <summary>
    /// Inspector drawer marker: the string field holds a localization key.
    /// </summary>
    public class LocalizationKeyAttribute : PropertyAttribute
    {
    }
}
