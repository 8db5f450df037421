// Small replacement for DOTween's Tween (not DOTween): a timeline position moved by DOTween's ticker.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// A tween or sequence: a duration per loop, its loops and the time played so far.
    /// </summary>
    public abstract class Tween
    {
        internal object Target;
        internal float LoopDuration;
        internal int Loops = 1;
        internal bool IsRelative;
        internal float Position;
        internal bool Started;
        internal bool Killed;
        internal int CreationFrame;

        /// <summary>
        /// The length of all loops (infinite for Loops -1).
        /// </summary>
        internal float FullDuration => Loops < 0 ? float.PositiveInfinity : LoopDuration * Loops;

        /// <summary>
        /// True when the engine object the tween changes was destroyed.
        /// </summary>
        internal virtual bool TargetDestroyed => Target is UnityEngine.Object engineObject && engineObject == null;

        /// <summary>
        /// Moves the tween to a time over all its loops, passing each loop in turn; a loop of odd
        /// index plays backwards (Yoyo).
        /// </summary>
        internal void Goto(float to, bool withCallbacks)
        {
            to = Math.Max(0f, Math.Min(to, FullDuration));
            var from = Position;
            var first = !Started;
            Position = to;
            if (first)
            {
                Started = true;
                Startup();
            }

            var fromLoop = LoopOf(from);
            var toLoop = LoopOf(to);
            for (var loop = fromLoop; loop <= toLoop; loop++)
            {
                var start = loop != fromLoop ? 0f : first ? -1f : from - loop * LoopDuration;
                var end = loop == toLoop ? to - loop * LoopDuration : LoopDuration;
                Sweep(Mirror(loop, start), Mirror(loop, end), withCallbacks);
            }
        }

        /// <summary>
        /// Done the first time the tween plays.
        /// </summary>
        internal abstract void Startup();

        /// <summary>
        /// Plays one loop's time from one point to another (a point before 0 means "not yet begun").
        /// </summary>
        internal abstract void Sweep(float from, float to, bool withCallbacks);

        private int LoopOf(float position)
        {
            if (LoopDuration <= 0f)
            {
                return 0;
            }

            var loop = (int)Math.Floor(position / LoopDuration);
            return Loops < 0 ? loop : Math.Min(loop, Loops - 1);
        }

        private float Mirror(int loop, float time)
        {
            return loop % 2 == 1 ? LoopDuration - time : time;
        }
    }
}
