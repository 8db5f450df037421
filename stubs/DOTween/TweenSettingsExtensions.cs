// Small replacement for DOTween's TweenSettingsExtensions (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// Settings of a tween and the building of sequences.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Places the tween after the sequence's end.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.InsertTween(s.LoopDuration, t);
            return s;
        }

        /// <summary>
        /// Places the tween where the previously placed one starts.
        /// </summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.InsertTween(s.LastInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.InsertTween(atPosition, t);
            return s;
        }

        /// <summary>
        /// Calls the callback when the sequence reaches its current end.
        /// </summary>
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.InsertCallback(s.LoopDuration, callback);
            return s;
        }

        /// <summary>
        /// Plays the tween loops times (-1: forever), every second loop backwards (Yoyo, the one loop type).
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.Loops = loops;
            return t;
        }

        /// <summary>
        /// Makes the end value an offset from the value the tween starts from (colour and rotation
        /// tweens ignore it here; the game sets it on position tweens only).
        /// </summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.IsRelative = true;
            return t;
        }
    }
}
