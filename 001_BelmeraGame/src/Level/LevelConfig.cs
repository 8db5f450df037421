/*
 * Abstract settings that a level asset exposes: whether resources are limited, the cheat resource
 * names, and the condition lists for winning, losing, dialogs and tutorials, all supplied by
 * subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Settings asset of one level.
    /// </summary>
    public abstract class LevelConfig : ScriptableObject
    {
        public abstract bool ResourcesAreLimited { get; }
        public abstract IEnumerable<string> CheatResourcesNames { get; }
        public abstract IEnumerable<LevelCondition> WinConditions { get; }
        public abstract IEnumerable<LevelCondition> LoseConditions { get; }
        public abstract IEnumerable<LevelCondition> Dialogs { get; }
        public abstract IEnumerable<LevelCondition> Tutorials { get; }
    }
}
