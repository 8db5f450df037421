// Small replacement for DOTween's TweenerCore (not DOTween).
using DG.Tweening.Plugins;

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tween that reads a T1 through its getter, tweens it as a T2 and writes it back through its setter.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal T2 StartValue;
        internal T2 EndValue;
        internal T2 ChangeValue;
        internal TPlugOptions PlugOptions;
        internal DOGetter<T1> Getter;
        internal DOSetter<T1> Setter;
        internal TweenPlugin<T1, T2, TPlugOptions> Plugin;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, TweenPlugin<T1, T2, TPlugOptions> plugin)
        {
            Getter = getter;
            Setter = setter;
            EndValue = endValue;
            LoopDuration = duration;
            Plugin = plugin;
        }

        /// <summary>
        /// Takes the start value from the getter, as DOTween does when the tween first plays.
        /// </summary>
        internal override void Startup()
        {
            StartValue = Plugin.ConvertToStartValue(this, Getter());
            if (IsRelative)
            {
                Plugin.SetRelativeEndValue(this);
            }

            Plugin.SetChangeValue(this);
        }

        internal override void Apply(float fraction)
        {
            Plugin.EvaluateAndApply(this, fraction);
        }
    }
}
