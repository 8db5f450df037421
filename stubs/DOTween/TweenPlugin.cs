// Small replacement for DOTween's tween plugins (not DOTween).
using DG.Tweening.Core;

namespace DG.Tweening.Plugins
{
    /// <summary>
    /// The arithmetic of one kind of tween.
    /// </summary>
    internal abstract class TweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        internal abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> tween, T1 value);

        internal abstract void SetRelativeEndValue(TweenerCore<T1, T2, TPlugOptions> tween);

        internal abstract void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> tween);

        internal abstract void EvaluateAndApply(TweenerCore<T1, T2, TPlugOptions> tween, float fraction);
    }
}
