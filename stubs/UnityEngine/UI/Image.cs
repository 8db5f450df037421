// Headless stand-in for UnityEngine.UI.Image (not Unity): it keeps its values and draws nothing.
namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a sprite.
    /// </summary>
    public class Image : Graphic
    {
        [SerializeField]
        private Sprite _sprite;
        [SerializeField]
        private float _fillAmount = 1f;
        [SerializeField]
        private bool _preserveAspect;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        /// <summary>
        /// The filled part of the image, kept between 0 and 1 as Unity does.
        /// </summary>
        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        public bool preserveAspect
        {
            get => _preserveAspect;
            set => _preserveAspect = value;
        }

        /// <summary>
        /// Sizes the rectangle to the sprite's pixel size (one pixel per UI unit).
        /// </summary>
        public void SetNativeSize()
        {
            if (_sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(_sprite.rect.width, _sprite.rect.height);
            }
        }
    }
}
