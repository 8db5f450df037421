// Small replacement for DOTween's VectorOptions (not DOTween).
namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Names a vector tween in TweenerCore's type; this replacement has no options to set.
    /// </summary>
    public struct VectorOptions
    {
    }
}
