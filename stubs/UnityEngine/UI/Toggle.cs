// Headless stand-in for UnityEngine.UI.Toggle (not Unity).
namespace UnityEngine.UI
{
    /// <summary>
    /// An on/off control, optionally in a ToggleGroup, which it joins while it is enabled on an active object.
    /// </summary>
    public class Toggle : Selectable
    {
        [SerializeField]
        private bool _isOn;
        [SerializeField]
        private ToggleGroup _group;

        /// <summary>
        /// Switching on switches the group's other toggles off; in a group, the last toggle that is
        /// on stays on.
        /// </summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                {
                    return;
                }

                _isOn = value;
                if (_group != null && _group.isActiveAndEnabled && isActiveAndEnabled)
                {
                    if (_isOn || !_group.AnyTogglesOn())
                    {
                        _isOn = true;
                        _group.NotifyToggleOn(this);
                    }
                }
            }
        }

        private void OnEnable()
        {
            if (_group != null)
            {
                _group.RegisterToggle(this);
                if (_isOn)
                {
                    _group.NotifyToggleOn(this);
                }
            }
        }

        private void OnDisable()
        {
            if (_group != null)
            {
                _group.UnregisterToggle(this);
            }
        }
    }
}
