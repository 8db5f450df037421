// Headless stand-in for UnityEngine.UI.SpriteState (not Unity).
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// The sprites a selectable swaps to on hover and press.
    /// </summary>
    [Serializable]
    public struct SpriteState
    {
        [SerializeField]
        private Sprite _highlightedSprite;
        [SerializeField]
        private Sprite _pressedSprite;

        public Sprite highlightedSprite
        {
            get => _highlightedSprite;
            set => _highlightedSprite = value;
        }

        public Sprite pressedSprite
        {
            get => _pressedSprite;
            set => _pressedSprite = value;
        }
    }
}
