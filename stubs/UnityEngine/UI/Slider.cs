// Headless stand-in for UnityEngine.UI.Slider (not Unity): it keeps its value and draws nothing.
namespace UnityEngine.UI
{
    /// <summary>
    /// A slider over Unity's default range, 0 to 1.
    /// </summary>
    public class Slider : Selectable
    {
        [SerializeField]
        private float _value;

        /// <summary>
        /// The slider's value, kept inside the range as Unity does.
        /// </summary>
        public virtual float value
        {
            get => _value;
            set => _value = Mathf.Clamp01(value);
        }
    }
}
