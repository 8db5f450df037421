// Headless stand-in for UnityEngine.UI.ToggleGroup (not Unity).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps at most one of its toggles on: switching one on switches the others off.
    /// </summary>
    public class ToggleGroup : MonoBehaviour
    {
        private readonly List<Toggle> _toggles = new List<Toggle>();

        /// <summary>
        /// The toggles of the group (those enabled on active objects) that are on.
        /// </summary>
        public IEnumerable<Toggle> ActiveToggles()
        {
            return _toggles.Where(toggle => toggle.isOn);
        }

        public bool AnyTogglesOn()
        {
            return _toggles.Any(toggle => toggle.isOn);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in _toggles.ToList())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle))
            {
                _toggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            _toggles.Remove(toggle);
        }
    }
}
