// Small replacement for DOTween's TweenCallback (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// A callback placed in a sequence.
    /// </summary>
    public delegate void TweenCallback();
}
