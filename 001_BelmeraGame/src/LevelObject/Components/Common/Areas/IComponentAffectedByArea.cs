using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Common.Areas
{
    /// <summary>
    /// Component an area can cover; AffectedPoint is the point tested against the area.
    /// </summary>
    public interface IComponentAffectedByArea
    {
        Vector3 AffectedPoint { get; }
    }
}
