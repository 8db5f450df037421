// Small replacement for DOTween's TweenerCore (not DOTween).
using System;

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tween of one value (a T1 tweened as a T2), eased linearly. When it first plays, its start
    /// function reads the value and returns what writes the value at a fraction of the way.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tween
    {
        private readonly Func<bool, Action<float>> _start;
        private Action<float> _apply;

        /// <summary>
        /// The start function is given whether the end value is relative to the start value.
        /// </summary>
        internal TweenerCore(float duration, Func<bool, Action<float>> start)
        {
            LoopDuration = duration;
            _start = start;
        }

        internal override void Startup()
        {
            _apply = _start(IsRelative);
        }

        internal override void Sweep(float from, float to, bool withCallbacks)
        {
            _apply(LoopDuration > 0f ? to / LoopDuration : 1f);
        }
    }
}
