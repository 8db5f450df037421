// Small replacement for DOTween's Tweener (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// A tween of one value, eased linearly.
    /// </summary>
    public abstract class Tweener : Tween
    {
        internal override void Sweep(float from, float to, int loop, bool withCallbacks)
        {
            var fraction = LoopDuration > 0f ? to / LoopDuration : 1f;
            Apply(LoopType == LoopType.Incremental ? loop + fraction : fraction);
        }

        /// <summary>
        /// Writes the value at a fraction of the way from start to end (past 1 for Incremental loops).
        /// </summary>
        internal abstract void Apply(float fraction);
    }
}
