/*
 * Runs a timed production cycle for a level object. Once the level has started, a coroutine ticks
 * every 0.1 seconds and adds to a progress value running from 0 to 1. Each tick adds the elapsed
 * time divided by the current state's Time, scaled by SpeedModifier. Produce is called each time
 * progress reaches 1. Derived classes supply Produce, a per-tick update event and the speed
 * modifier, while the state machine base calls ActivateCurrentState and DeactivateCurrentState.
 * Progress is also written to an optional animator float parameter.
 */
using System.Collections;
using Belmera.Common.AnimationBehaviours;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components.StatesMachine;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer
{
    public abstract class BaseProducerComponent<T> : BaseComponent<T, BaseProducerComponentStateType>
        where T : BaseProducerComponentState
    {
        [SerializeField, AnimatorParameterSelector]
        private string _animatorProgressParameter;

        [SerializeField, AnimatorParameterSelector]
        private string _animatorSpeedBonusParameter;

        private Animator _animator;
        /// <summary>
        /// Multiplier on production speed. It starts at 0; the derived classes shown reset it to 1
        /// and multiply in matching bonuses before calling the base refresh.
        /// </summary>
        private float _speedModifier;

        /// <summary>
        /// Handle of the running Producing coroutine, or null when none runs. StopProducing needs
        /// it to stop the loop.
        /// </summary>
        private Coroutine _producingCoroutine;

        private float _progress;
        /// <summary>
        /// Time.time at the previous tick, so each tick adds only the time since the last one, even
        /// when ticks arrive late.
        /// </summary>
        private float _lastStepTime;

        public float Progress => _progress;
        protected float SpeedModifier
        {
            get => _speedModifier;
            set => _speedModifier = value;
        }

        protected override void Awake()
        {
            base.Awake();

            _animator = LevelObject.GetComponent<Animator>();
        }

        /// <summary>
        /// If the level singleton is missing or has not started, this waits for its Started event
        /// instead of producing; otherwise it starts at once.
        /// </summary>
        protected override void ActivateCurrentState()
        {
            if (SceneSingleton<Level.Level>.Instance == null || !SceneSingleton<Level.Level>.Instance.Started)
            {
                SceneSingleton<EventManager>.Instance?.AddEventListener<LevelEvent>(OnLevelEvent);
            }
            else
            {
                StartProducing();
            }
        }

        private void OnLevelEvent(LevelEvent levelEvent)
        {
            if (levelEvent.EventSubtype == LevelEventType.Started)
            {
                StartProducing();
            }
        }

        protected override void OnActivationComplete()
        {
        }

        /// <summary>
        /// Removes the level listener, stops the loop and shows zero progress on the animator, so a
        /// later state starts from an empty cycle.
        /// </summary>
        protected override void DeactivateCurrentState()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelEvent>(OnLevelEvent);

            StopProducing();
            _progress = 0;
            UpdateAnimatorProgressParameter();
        }

        protected virtual void RefreshResultSpeedBonus()
        {
            if (!string.IsNullOrEmpty(_animatorSpeedBonusParameter))
            {
                LevelObject.GetComponent<Animator>().SetFloat(
                    AnimatorStringsHashesCache.GetStringHash(_animatorSpeedBonusParameter),
                    _speedModifier);
            }
        }

        /// <summary>
        /// Stops any running loop first, so two coroutines never add to the same progress.
        /// </summary>
        protected virtual void StartProducing()
        {
            StopProducing();
            _progress = 0;
            _producingCoroutine = StartCoroutine(Producing());
        }

        protected void StopProducing()
        {
            if (_producingCoroutine == null)
                return;

            StopCoroutine(_producingCoroutine);
            _producingCoroutine = null;
        }

        private IEnumerator Producing()
        {
            var waitForTime = new WaitForSeconds(0.1f);

            _lastStepTime = Time.time;
            while (true)
            {
                yield return waitForTime;

                var timePassed = Time.time - _lastStepTime;
                _lastStepTime = Time.time;

                // With no current state the tick only moves _lastStepTime forward, so time spent
                // without a state is never counted later.
                if (CurrentState == null)
                    continue;

                // Example: a 0.1 s tick, timeScale 1, state Time 5 and SpeedModifier 2 add 0.1 / 5
                // * 2 = 0.04, so a cycle takes 25 ticks, about 2.5 s. When timeScale is above 1,
                // the elapsed scaled time is multiplied by it as well; at or below 1 the factor is
                // 1.
                _progress += (timePassed * (Time.timeScale > 1.0f ? Time.timeScale : 1.0f))
                             / CurrentState.Time * SpeedModifier;

                DispatchUpdateEvent();

                if (_progress >= 1.0f)
                {
                    Produce();
                    _progress = 0.0f;

                    // Only a OneTimeProducing state, or losing the state during Produce, ends the
                    // loop here. Other types begin the next cycle from 0.
                    if (CurrentState == null
                        || CurrentState.StateType == BaseProducerComponentStateType.OneTimeProducing)
                        yield break;
                }

                UpdateAnimatorProgressParameter();
            }
        }

        protected abstract void Produce();

        protected abstract void DispatchUpdateEvent();

        private void UpdateAnimatorProgressParameter()
        {
            if (_animator != null && !string.IsNullOrEmpty(_animatorProgressParameter))
            {
                _animator.SetFloat(AnimatorStringsHashesCache.GetStringHash(_animatorProgressParameter), _progress);
            }
        }
    }
}
