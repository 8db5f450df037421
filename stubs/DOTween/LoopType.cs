// Small replacement for DOTween's LoopType (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// How a looping tween starts each new loop.
    /// </summary>
    public enum LoopType
    {
        /// <summary>Each loop starts again from the beginning.</summary>
        Restart,
        /// <summary>Every second loop plays backwards.</summary>
        Yoyo,
        /// <summary>Each loop goes on from where the previous one ended (tweens only; a sequence restarts).</summary>
        Incremental
    }
}
