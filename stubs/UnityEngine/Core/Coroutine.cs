// Headless stand-in for Unity's coroutine and yield instruction types (not Unity).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine
    {
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }

        internal MonoBehaviour Owner { get; }
        internal IEnumerator Routine { get; }
        internal object Waiting { get; set; }
        internal float ResumeTime { get; set; }
        internal int YieldFrame { get; set; }
        internal bool Finished { get; set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time) => _until = Time.unscaledTime + time;

        public override bool keepWaiting => Time.unscaledTime < _until;
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// A yield that waits while keepWaiting is true.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate) => _predicate = predicate;

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate) => _predicate = predicate;

        public override bool keepWaiting => _predicate();
    }

    /// <summary>
    /// A scene load in progress.
    /// </summary>
    public class AsyncOperation
    {
        /// <summary>
        /// Only progress and isDone are modelled; Unity's AsyncOperation also has
        /// allowSceneActivation, priority and a completed event.
        /// </summary>
        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }
}
