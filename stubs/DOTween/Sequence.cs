// Small replacement for DOTween's Sequence (not DOTween).
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens and callbacks placed on one timeline, played by the sequence itself.
    /// </summary>
    public sealed class Sequence : Tween
    {
        /// <summary>
        /// A tween or a callback at its place on the timeline.
        /// </summary>
        private sealed class Entry
        {
            internal float Start;
            internal Tween Tween;
            internal TweenCallback Callback;

            internal float End => Tween == null ? Start : Start + Tween.FullDuration;
        }

        private List<Entry> _entries = new List<Entry>();

        /// <summary>
        /// Where the last tween was placed: Join puts the next one there too.
        /// </summary>
        internal float LastInsertTime;

        internal override bool TargetDestroyed => _entries.Any(entry => entry.Tween != null && entry.Tween.TargetDestroyed);

        /// <summary>
        /// Places a tween on the timeline; the tween stops playing by itself. A sequence that has
        /// started playing takes nothing more, as in DOTween.
        /// </summary>
        internal void InsertTween(float atPosition, Tween tween)
        {
            if (Started || Killed)
            {
                return;
            }

            DOTween.Remove(tween);
            LastInsertTime = atPosition;
            Add(new Entry { Start = atPosition, Tween = tween });
        }

        internal void InsertCallback(float atPosition, TweenCallback callback)
        {
            if (Started || Killed)
            {
                return;
            }

            Add(new Entry { Start = atPosition, Callback = callback });
        }

        internal override void Startup()
        {
            _entries = _entries.OrderBy(entry => entry.Start).ToList();
        }

        /// <summary>
        /// Forwards, moves the entries met in timeline order and calls the callbacks passed;
        /// backwards, the same in reverse order.
        /// </summary>
        internal override void Sweep(float from, float to, bool withCallbacks)
        {
            var forward = to >= from;
            var low = forward ? from : to;
            var high = forward ? to : from;
            var entries = forward ? _entries : Enumerable.Reverse(_entries);
            foreach (var entry in entries.ToList())
            {
                if (entry.Start > high || entry.End < low)
                {
                    continue;
                }

                if (entry.Tween != null)
                {
                    entry.Tween.Goto(to - entry.Start, withCallbacks);
                }
                else if (withCallbacks && (forward ? entry.Start > from : entry.Start < from))
                {
                    entry.Callback();
                }
            }
        }

        private void Add(Entry entry)
        {
            _entries.Add(entry);
            LoopDuration = System.Math.Max(LoopDuration, entry.End);
        }
    }
}
