// Headless stand-in for TMPro.TMP_Text (not TextMeshPro): it keeps its text and draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Base of the TextMeshPro texts.
    /// </summary>
    public abstract class TMP_Text : Graphic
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
