// Small replacement for DOTween's QuaternionOptions (not DOTween).
namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Names a rotation tween in TweenerCore's type; this replacement has no options to set.
    /// </summary>
    public struct QuaternionOptions
    {
    }
}
