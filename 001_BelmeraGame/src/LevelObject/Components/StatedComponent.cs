using UnityEngine;

namespace Belmera.Game.LevelObject.Components
{
    /// <summary>
    /// What a LevelObject reaches each of its components through when its state changes.
    /// </summary>
    public abstract class StatedComponent : MonoBehaviour
    {
        internal abstract void ApplyLevelObjectState(string levelObjectStateName);
    }
}
