/*
 * Builds a handler from the trigger, subscribes to every TriggerHandlerEvent, then starts the
 * handler; completion goes out through the scene EventManager only for events whose target is that
 * handler.
 */
using System;
using Belmera.Common.Events;
using Belmera.Common.Triggers;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Met when its trigger fires, or at once on StartListen when it has no trigger; being met is
    /// told through LevelConditionEvent, and only between StartListen and StopListen.
    /// </summary>
    [Serializable]
    public class LevelCondition
    {
        [SerializeField] private BaseTrigger _trigger;

        private ITriggerHandler _triggerHandler;

        public void StartListen()
        {
            if (_trigger == null)
            {
                DispatchCompleted();
                return;
            }

            _triggerHandler = _trigger.GetHandler();
            // Subscribing before Start means an event raised while the handler starts is not
            // missed.
            SceneSingleton<EventManager>.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerHandlerEvent);
            _triggerHandler.Start();
        }

        public void StopListen()
        {
            // StopListen also works when StartListen never ran or found no trigger, since both
            // calls tolerate null.
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerHandlerEvent);
            _triggerHandler?.Stop();
            _triggerHandler = null;
        }

        private void OnTriggerHandlerEvent(TriggerHandlerEvent triggerHandlerEvent)
        {
            // Handlers of other conditions raise this event type too, so matching by reference
            // keeps one condition from completing another.
            if (triggerHandlerEvent.Target == _triggerHandler)
            {
                DispatchCompleted();
            }
        }

        private void DispatchCompleted()
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new LevelConditionEvent(LevelConditionEventType.Completed, this));
        }
    }
}
