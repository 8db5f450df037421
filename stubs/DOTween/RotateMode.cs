// Small replacement for DOTween's RotateMode (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// How a rotation tween reaches its end angles.
    /// </summary>
    public enum RotateMode
    {
        /// <summary>The shortest way, each angle turning at most 180 degrees.</summary>
        Fast
    }
}
