using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// The running level: its config, pause and start flags, the resources it holds and the active
    /// bonuses, whose coroutines run on this behaviour.
    /// </summary>
    public class Level : SceneSingleton<Level>
    {
        private readonly List<ResourceValue> _onLevelResources = new List<ResourceValue>();
        private readonly List<Bonus> _bonuses = new List<Bonus>();

        private bool _paused;
        private bool _started;

        public LevelConfig LevelConfig { get; protected set; }

        /// <summary>
        /// Pausing stops game time; realtime waits and unscaled time still run.
        /// </summary>
        public bool Paused
        {
            get => _paused;
            set
            {
                _paused = value;
                Time.timeScale = value ? 0.0f : 1.0f;
            }
        }

        /// <summary>
        /// Setting it to true tells every listener through LevelEvent(Started).
        /// </summary>
        public bool Started
        {
            get => _started;
            protected set
            {
                _started = value;
                if (value)
                {
                    SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelEvent(LevelEventType.Started, this));
                }
            }
        }

        /// <summary>
        /// While true, level objects raise no LevelMouseEvent.
        /// </summary>
        public bool IgnoreMouse { get; set; }

        /// <summary>
        /// One entry per resource the level has held; entries only change through ModifyResourceCount.
        /// </summary>
        public List<ResourceValue> OnLevelResources => _onLevelResources;

        /// <summary>
        /// Appends every active level object that has all the given tags; the list is not cleared.
        /// </summary>
        public void GetLevelObjectsByTags(IEnumerable<string> tags, ref List<LevelObject.LevelObject> levelObjects)
        {
            foreach (var levelObject in FindObjectsOfType<LevelObject.LevelObject>())
            {
                if (levelObject.TagCollection.Contains(tags))
                {
                    levelObjects.Add(levelObject);
                }
            }
        }

        /// <summary>
        /// Adds delta to the resource's entry, creating it at zero first, and dispatches the changed
        /// entry itself, so listeners may keep and compare it by reference.
        /// </summary>
        public void ModifyResourceCount(Resource resource, float delta)
        {
            var resourceValue = _onLevelResources.FirstOrDefault(value => value.Resource == resource);
            if (resourceValue == null)
            {
                resourceValue = new ResourceValue(resource, 0.0f);
                _onLevelResources.Add(resourceValue);
            }

            resourceValue.Count += delta;

            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new ResourceValueEvent(ResourceValueEventType.Changed, resourceValue));
        }

        public void ModifyResourceCount(ResourceValue resourceValue)
        {
            ModifyResourceCount(resourceValue.Resource, resourceValue.Count);
        }

        public void AddBonus(Bonus bonus)
        {
            _bonuses.Add(bonus);
        }

        public void RemoveBonus(Bonus bonus)
        {
            _bonuses.Remove(bonus);
        }

        public IEnumerable<T> GetBonuses<T>() where T : Bonus
        {
            return _bonuses.OfType<T>();
        }

        /// <summary>
        /// Game time runs again once the level is gone, so a level left while paused does not
        /// freeze the next scene.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            Paused = false;
        }
    }
}
