// Small replacement for DOTween's ShortcutExtensions (not DOTween).
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of a Transform's position, rotation and scale.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Position(target, endValue, duration, AxisConstraint.None, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Position(target, new Vector3(endValue, 0, 0), duration, AxisConstraint.X, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Position(target, new Vector3(0, endValue, 0), duration, AxisConstraint.Y, snapping);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(() => target.rotation, x => target.rotation = x, endValue, duration, QuaternionPlugin.Instance);
            tween.Target = target;
            tween.PlugOptions.rotateMode = mode;
            return DOTween.Add(tween);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return Scale(target, new Vector3(endValue, endValue, endValue), duration, AxisConstraint.None);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return Scale(target, new Vector3(0, endValue, 0), duration, AxisConstraint.Y);
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> Position(Transform target, Vector3 endValue, float duration, AxisConstraint axisConstraint, bool snapping)
        {
            var tween = DOTween.To(() => target.position, x => target.position = x, endValue, duration);
            tween.Target = target;
            tween.PlugOptions.axisConstraint = axisConstraint;
            tween.PlugOptions.snapping = snapping;
            return tween;
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> Scale(Transform target, Vector3 endValue, float duration, AxisConstraint axisConstraint)
        {
            var tween = DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
            tween.Target = target;
            tween.PlugOptions.axisConstraint = axisConstraint;
            return tween;
        }
    }
}
