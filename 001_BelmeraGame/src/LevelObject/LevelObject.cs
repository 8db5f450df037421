using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using Belmera.Utils.Tags;
using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// State machine of an interactive object of the level: named states, each with the tasks a click
    /// on the object offers while it is in that state. Its components follow its state.
    /// </summary>
    public class LevelObject : MonoBehaviour
    {
        [SerializeField] private List<LevelObjectState> _states = new List<LevelObjectState>();
        /// <summary>
        /// Entered on Start unless a state was set before, e.g. by the producer that made the object.
        /// </summary>
        [SerializeField] private string _initialStateName;
        [SerializeField] private TagCollection _tagCollection = new TagCollection();

        private string _currentStateName;

        /// <summary>
        /// Invoked after every state change, once the components have switched and before the
        /// LevelObjectEvent goes out.
        /// </summary>
        public Action onRefreshState;

        public TagCollection TagCollection => _tagCollection;

        public LevelObjectState CurrentState => GetLevelObjectState(_currentStateName);

        public string CurrentStateName
        {
            get => _currentStateName;
            set
            {
                _currentStateName = value;

                foreach (var component in GetComponentsInChildren<StatedComponent>(true))
                {
                    if (IsOwnComponent(component))
                    {
                        component.ApplyLevelObjectState(value);
                    }
                }

                onRefreshState?.Invoke();

                SceneSingleton<EventManager>.Instance.DispatchEvent(
                    new LevelObjectEvent(LevelObjectEventType.StateChanged, this));
            }
        }

        /// <summary>
        /// Null when the object has no state of that name.
        /// </summary>
        public LevelObjectState GetLevelObjectState(string stateName)
        {
            return _states.FirstOrDefault(state => state.Name == stateName);
        }

        public IEnumerable<Task> GetArrayTaskState(string stateName)
        {
            return GetLevelObjectState(stateName).Tasks;
        }

        /// <summary>
        /// Replaces the tasks of the initial state, the one the object rests in between its work.
        /// </summary>
        public void SetArrayTaskState(List<Task> tasks)
        {
            GetLevelObjectState(_initialStateName).Tasks = tasks;
        }

        public void SetTaskState(string stateName, Task task)
        {
            GetLevelObjectState(stateName).Tasks.Add(task);
        }

        public void RemoveTaskState(string stateName, Task task)
        {
            GetLevelObjectState(stateName).Tasks.Remove(task);
        }

        private void Start()
        {
            if (_currentStateName == null && !string.IsNullOrEmpty(_initialStateName))
            {
                CurrentStateName = _initialStateName;
            }
        }

        /// <summary>
        /// A component belongs to the nearest level object at or above it, so a nested level object
        /// keeps its own components.
        /// </summary>
        private bool IsOwnComponent(Component component)
        {
            for (var parent = component.transform; parent != null; parent = parent.parent)
            {
                var levelObject = parent.GetComponent<LevelObject>();
                if (levelObject != null)
                {
                    return levelObject == this;
                }
            }

            return false;
        }

        private static bool IsMouseIgnored =>
            SceneSingleton<Level.Level>.Instance != null && SceneSingleton<Level.Level>.Instance.IgnoreMouse;

        private void OnMouseEnter()
        {
            if (IsMouseIgnored)
            {
                return;
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelMouseEvent(LevelMouseEventType.Enter, this));
        }

        private void OnMouseExit()
        {
            if (IsMouseIgnored)
            {
                return;
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelMouseEvent(LevelMouseEventType.Exit, this));
        }

        private void OnMouseUpAsButton()
        {
            if (IsMouseIgnored)
            {
                return;
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new LevelObjectEvent(LevelObjectEventType.LevelObjectLeftClickUp, this));
            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new LevelMouseEvent(LevelMouseEventType.LabelClicked, this));
        }

        /// <summary>
        /// The event manager may already be gone when this runs during scene teardown.
        /// </summary>
        private void OnDisable()
        {
            SceneSingleton<EventManager>.Instance?.DispatchEvent(
                new LevelObjectEvent(LevelObjectEventType.Disabled, this));
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.DispatchEvent(
                new LevelObjectEvent(LevelObjectEventType.Destroyed, this));
        }
    }
}
