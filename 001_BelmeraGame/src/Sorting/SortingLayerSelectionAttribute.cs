using UnityEngine;

namespace Belmera.Game.Sorting
{
    /// <summary>
    /// Inspector drawer marker: the string field holds the name of a sorting layer.
    /// </summary>
    public class SortingLayerSelectionAttribute : PropertyAttribute
    {
    }
}
