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
        /// Switching on switches the group's other toggles off; in a group that does not allow
        /// switching off, the last toggle that is on stays on.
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
                if (_group != null && _group.isActiveAndEnabled && IsActive())
                {
                    if (_isOn || (!_group.AnyTogglesOn() && !_group.allowSwitchOff))
                    {
                        _isOn = true;
                        _group.NotifyToggleOn(this);
                    }
                }
            }
        }

        public ToggleGroup group
        {
            get => _group;
            set => SetToggleGroup(value, true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(_group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (_group != null)
            {
                _group.UnregisterToggle(this);
            }

            if (setMemberValue)
            {
                _group = newGroup;
            }

            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (_isOn)
                {
                    newGroup.NotifyToggleOn(this);
                }
            }
        }
    }
}
