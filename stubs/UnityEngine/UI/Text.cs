// Headless stand-in for UnityEngine.UI.Text (not Unity): it keeps its text and draws nothing.
namespace UnityEngine.UI
{
    /// <summary>
    /// A legacy UI text.
    /// </summary>
    public class Text : Graphic
    {
        [SerializeField]
        private string _text = "";

        public virtual string text
        {
            get => _text;
            set => _text = value;
        }
    }
}
