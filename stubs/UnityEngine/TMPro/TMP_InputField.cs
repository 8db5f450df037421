// Headless stand-in for TMPro.TMP_InputField (not TextMeshPro): it keeps the typed text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// A text field the player types into.
    /// </summary>
    public class TMP_InputField : Selectable
    {
        [SerializeField]
        private string _text = "";

        public string text
        {
            get => _text;
            set => _text = value;
        }
    }
}
