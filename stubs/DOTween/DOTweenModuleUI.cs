// Small replacement for DOTween's UI module (not DOTween).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of a UI Image's colour.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return ColorTween(target, endValue, duration, false);
        }

        /// <summary>
        /// Tweens the alpha only.
        /// </summary>
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return ColorTween(target, new Color(0, 0, 0, endValue), duration, true);
        }

        private static TweenerCore<Color, Color, ColorOptions> ColorTween(Image target, Color endValue, float duration, bool alphaOnly)
        {
            // The relative flag is ignored, so SetRelative changes nothing here; DOTween's colour
            // tweens honour it.
            var tween = new TweenerCore<Color, Color, ColorOptions>(duration, _ =>
            {
                var start = target.color;
                return fraction =>
                {
                    // Linear, unlike DOTween's default OutQuad ease.
                    var value = Color.Lerp(start, endValue, fraction);
                    target.color = alphaOnly ? new Color(target.color.r, target.color.g, target.color.b, value.a) : value;
                };
            });
            tween.Target = target;
            return DOTween.Add(tween);
        }
    }
}
