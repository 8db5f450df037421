// Small replacement for DOTween's UI module (not DOTween).
using DG.Tweening.Core;
using DG.Tweening.Plugins;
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
            return Color(target, endValue, duration, false);
        }

        /// <summary>
        /// Tweens the alpha only.
        /// </summary>
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return Color(target, new UnityEngine.Color(0, 0, 0, endValue), duration, true);
        }

        private static TweenerCore<Color, Color, ColorOptions> Color(Image target, Color endValue, float duration, bool alphaOnly)
        {
            var tween = new TweenerCore<Color, Color, ColorOptions>(() => target.color, x => target.color = x, endValue, duration, ColorPlugin.Instance);
            tween.Target = target;
            tween.PlugOptions.alphaOnly = alphaOnly;
            return DOTween.Add(tween);
        }
    }
}
