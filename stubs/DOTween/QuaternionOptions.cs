// Small replacement for DOTween's QuaternionOptions (not DOTween).
namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Options of a rotation tween.
    /// </summary>
    public struct QuaternionOptions
    {
        public RotateMode rotateMode;
    }
}
