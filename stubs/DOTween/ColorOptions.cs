// Small replacement for DOTween's ColorOptions (not DOTween).
namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Names a colour tween in TweenerCore's type; this replacement has no options to set.
    /// </summary>
    public struct ColorOptions
    {
    }
}
