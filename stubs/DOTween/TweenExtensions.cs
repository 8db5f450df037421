// Small replacement for DOTween's TweenExtensions (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// Control and information of a created tween.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Tweens play by themselves from the frame after their creation and nothing pauses them,
        /// so there is nothing to start here.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// The length of all loops (infinite when it loops forever).
        /// </summary>
        public static float Duration(this Tween t)
        {
            return t.FullDuration;
        }
    }
}
