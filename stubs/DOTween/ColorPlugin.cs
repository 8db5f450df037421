// Small replacement for DOTween's ColorPlugin (not DOTween).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    /// <summary>
    /// Tweens a Color, all channels or the alpha only.
    /// </summary>
    internal sealed class ColorPlugin : TweenPlugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();

        internal override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> tween, Color value)
        {
            return value;
        }

        internal override void SetRelativeEndValue(TweenerCore<Color, Color, ColorOptions> tween)
        {
            var start = tween.StartValue;
            var end = tween.EndValue;
            tween.EndValue = new Color(start.r + end.r, start.g + end.g, start.b + end.b, start.a + end.a);
        }

        internal override void SetChangeValue(TweenerCore<Color, Color, ColorOptions> tween)
        {
            var start = tween.StartValue;
            var end = tween.EndValue;
            tween.ChangeValue = new Color(end.r - start.r, end.g - start.g, end.b - start.b, end.a - start.a);
        }

        internal override void EvaluateAndApply(TweenerCore<Color, Color, ColorOptions> tween, float fraction)
        {
            var start = tween.StartValue;
            var change = tween.ChangeValue;
            var alpha = start.a + change.a * fraction;
            if (tween.PlugOptions.alphaOnly)
            {
                var current = tween.Getter();
                current.a = alpha;
                tween.Setter(current);
                return;
            }

            tween.Setter(new Color(start.r + change.r * fraction, start.g + change.g * fraction, start.b + change.b * fraction, alpha));
        }
    }
}
