using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.LevelObject.Components.StatesMachine;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components
{
    /// <summary>
    /// Component with its own states, each tied to LevelObject state names. On every LevelObject
    /// state change the old state is deactivated, the first state listing the new name becomes
    /// current (none matching leaves it null), and a current state is activated and completed.
    /// </summary>
    public abstract class BaseComponent<TState, TStateType> : StatedComponent
        where TState : BaseComponentState<TStateType>
        where TStateType : struct, IConvertible
    {
        [SerializeField] private List<TState> _componentStates = new List<TState>();

        private LevelObject _levelObject;
        private TState _currentState;

        public LevelObject LevelObject => _levelObject;
        protected TState CurrentState => _currentState;
        protected List<TState> ComponentStates => _componentStates;

        protected virtual void Awake()
        {
            _levelObject = GetComponentInParent<LevelObject>();
        }

        /// <summary>
        /// Catches up with a state the LevelObject already had, unless one was applied since Awake.
        /// </summary>
        private void Start()
        {
            if (_currentState == null && _levelObject != null && !string.IsNullOrEmpty(_levelObject.CurrentStateName))
            {
                ApplyLevelObjectState(_levelObject.CurrentStateName);
            }
        }

        internal override void ApplyLevelObjectState(string levelObjectStateName)
        {
            if (_currentState != null)
            {
                DeactivateCurrentState();
            }

            _currentState = _componentStates.FirstOrDefault(state => state.IsLevelObjectStateAffected(levelObjectStateName));

            if (_currentState != null)
            {
                ActivateCurrentState();
                OnActivationComplete();
            }
        }

        protected abstract void ActivateCurrentState();

        protected abstract void OnActivationComplete();

        protected abstract void DeactivateCurrentState();
    }
}
