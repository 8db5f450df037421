// Small replacement for DOTween's ColorOptions (not DOTween).
namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Options of a colour tween.
    /// </summary>
    public struct ColorOptions
    {
        public bool alphaOnly;
    }
}
