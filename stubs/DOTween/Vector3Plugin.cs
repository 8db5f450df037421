// Small replacement for DOTween's Vector3Plugin (not DOTween).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    /// <summary>
    /// Tweens a Vector3, all axes or one.
    /// </summary>
    internal sealed class Vector3Plugin : TweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();

        internal override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> tween, Vector3 value)
        {
            return value;
        }

        internal override void SetRelativeEndValue(TweenerCore<Vector3, Vector3, VectorOptions> tween)
        {
            tween.EndValue = tween.StartValue + tween.EndValue;
        }

        internal override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> tween)
        {
            tween.ChangeValue = tween.EndValue - tween.StartValue;
        }

        internal override void EvaluateAndApply(TweenerCore<Vector3, Vector3, VectorOptions> tween, float fraction)
        {
            var value = tween.StartValue + tween.ChangeValue * fraction;
            if (tween.PlugOptions.snapping)
            {
                value = new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z));
            }

            var current = tween.Getter();
            switch (tween.PlugOptions.axisConstraint)
            {
                case AxisConstraint.X:
                    current.x = value.x;
                    break;
                case AxisConstraint.Y:
                    current.y = value.y;
                    break;
                case AxisConstraint.Z:
                    current.z = value.z;
                    break;
                default:
                    current = value;
                    break;
            }

            tween.Setter(current);
        }
    }
}
