// Small replacement for DOTween's DOTween class (not DOTween): makes tweens and plays them on the
// engine's unscaled time.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Creates tweens and sequences and ticks the running ones.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> ActiveTweens = new List<Tween>();
        private static DOTweenComponent _component;

        /// <summary>
        /// Does nothing: the options change nothing here, and the first tween creates the ticking
        /// object.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(duration, isRelative =>
            {
                var start = getter();
                var change = isRelative ? endValue : endValue - start;
                return fraction => setter(start + change * fraction);
            }));
        }

        /// <summary>
        /// Sends every running tween to its end (with the callbacks it passes, if asked) and kills it;
        /// tweens that loop forever are left alone, as in DOTween.
        /// </summary>
        public static void CompleteAll(bool withCallbacks)
        {
            foreach (var tween in ActiveTweens.ToList())
            {
                if (tween.Killed || tween.Loops < 0)
                {
                    continue;
                }

                if (!tween.TargetDestroyed)
                {
                    tween.Goto(tween.FullDuration, withCallbacks);
                }

                Kill(tween);
            }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureComponent();
            tween.CreationFrame = Time.frameCount;
            ActiveTweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            ActiveTweens.Remove(tween);
        }

        /// <summary>
        /// Advances every tween created before this frame; ended tweens and tweens whose target
        /// was destroyed are killed.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in ActiveTweens.ToList())
            {
                if (tween.Killed || tween.CreationFrame >= Time.frameCount)
                {
                    continue;
                }

                if (tween.TargetDestroyed)
                {
                    Kill(tween);
                    continue;
                }

                tween.Goto(tween.Position + deltaTime, true);
                if (tween.Position >= tween.FullDuration)
                {
                    Kill(tween);
                }
            }
        }

        private static void Kill(Tween tween)
        {
            tween.Killed = true;
            ActiveTweens.Remove(tween);
        }

        /// <summary>
        /// Creates the hidden ticking object when there is none; when the engine destroyed it (a
        /// reset), the tweens of that engine are forgotten with it.
        /// </summary>
        private static void EnsureComponent()
        {
            if (_component != null)
            {
                return;
            }

            ActiveTweens.Clear();
            var gameObject = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(gameObject);
            _component = gameObject.AddComponent<DOTweenComponent>();
        }
    }
}
