// Small replacement for DOTween's QuaternionPlugin (not DOTween).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    /// <summary>
    /// Tweens a rotation through its Euler angles.
    /// </summary>
    internal sealed class QuaternionPlugin : TweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        internal static readonly QuaternionPlugin Instance = new QuaternionPlugin();

        internal override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> tween, Quaternion value)
        {
            return value.eulerAngles;
        }

        internal override void SetRelativeEndValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> tween)
        {
            tween.EndValue = tween.StartValue + tween.EndValue;
        }

        /// <summary>
        /// RotateMode.Fast: each angle turns the short way, at most 180 degrees (a relative rotation
        /// turns by its full amount).
        /// </summary>
        internal override void SetChangeValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> tween)
        {
            var change = tween.EndValue - tween.StartValue;
            tween.ChangeValue = tween.IsRelative ? change : new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
        }

        internal override void EvaluateAndApply(TweenerCore<Quaternion, Vector3, QuaternionOptions> tween, float fraction)
        {
            tween.Setter(Quaternion.Euler(tween.StartValue + tween.ChangeValue * fraction));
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
