using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Common.Areas
{
    /// <summary>
    /// Area that, once its state is active, holds the active TAffected components whose
    /// AffectedPoint lies within the state's radius. The set is kept after deactivation, so a
    /// subclass can still undo its effect on it.
    /// </summary>
    public abstract class AbstractAreaComponent<TState, TAffected> : BaseComponent<TState, AbstractAreaComponentStateType>
        where TState : AbstractAreaComponentState
        where TAffected : IComponentAffectedByArea
    {
        private readonly List<TAffected> _affectedComponents = new List<TAffected>();

        protected IEnumerable<TAffected> AffectedComponents => _affectedComponents;

        protected override void ActivateCurrentState()
        {
        }

        protected override void OnActivationComplete()
        {
            _affectedComponents.Clear();
            _affectedComponents.AddRange(FindObjectsOfType<MonoBehaviour>().OfType<TAffected>().Where(component =>
                Vector3.Distance(component.AffectedPoint, transform.position) <= CurrentState.Radius));
        }

        protected override void DeactivateCurrentState()
        {
        }
    }
}
