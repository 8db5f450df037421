// Small replacement for DOTween's ShortcutExtensions (not DOTween).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of a Transform's position, rotation and scale. The one-axis tweens write that axis only.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, endValue, duration, (position, value) => value);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
        {
            return Move(target, new Vector3(endValue, 0, 0), duration, (position, value) => new Vector3(value.x, position.y, position.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, new Vector3(0, endValue, 0), duration, (position, value) => new Vector3(position.x, value.y, position.z));
        }

        /// <summary>
        /// Turns through the Euler angles, each the short way (at most 180 degrees), as DOTween's
        /// default RotateMode.Fast does.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // The relative flag is ignored, so SetRelative does not turn endValue into an offset
            // as it would in DOTween.
            var tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(duration, _ =>
            {
                var start = target.rotation.eulerAngles;
                var change = new Vector3(Shortest(endValue.x - start.x), Shortest(endValue.y - start.y), Shortest(endValue.z - start.z));
                return fraction => target.rotation = Quaternion.Euler(start + change * fraction);
            });
            tween.Target = target;
            return DOTween.Add(tween);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return TransformTween(target, () => target.localScale, value => target.localScale = value, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return TransformTween(target, () => target.localScale, value => target.localScale = new Vector3(target.localScale.x, value.y, target.localScale.z), new Vector3(0, endValue, 0), duration);
        }

        /// <summary>
        /// Tweens the position; the tweened value goes into the current position through merge.
        /// </summary>
        private static TweenerCore<Vector3, Vector3, VectorOptions> Move(Transform target, Vector3 endValue, float duration, Func<Vector3, Vector3, Vector3> merge)
        {
            return TransformTween(target, () => target.position, value => target.position = merge(target.position, value), endValue, duration);
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> TransformTween(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            // Played through this stub's TweenerCore, the value moves linearly; DOTween's default
            // ease is OutQuad.
            var tween = DOTween.To(getter, setter, endValue, duration);
            tween.Target = target;
            return tween;
        }

        private static float Shortest(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                return angle - 360f;
            }

            return angle < -180f ? angle + 360f : angle;
        }
    }
}
