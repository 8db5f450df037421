// Small replacement for DOTween's AxisConstraint (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// The one axis a vector tween writes (None: all of them).
    /// </summary>
    public enum AxisConstraint
    {
        None,
        X,
        Y,
        Z
    }
}
