// Small replacement for DOTween's LoopType (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// How a looping tween starts each new loop.
    /// </summary>
    public enum LoopType
    {
        /// <summary>Every second loop plays backwards.</summary>
        Yoyo
    }
}
