// Small replacement for DOTween's IDOTweenInit (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// What DOTween.Init returns.
    /// </summary>
    public interface IDOTweenInit
    {
    }
}
