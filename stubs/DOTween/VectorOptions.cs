// Small replacement for DOTween's VectorOptions (not DOTween).
namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Options of a vector tween.
    /// </summary>
    public struct VectorOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }
}
