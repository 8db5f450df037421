// Small replacement for DOTween's DOGetter (not DOTween).
namespace DG.Tweening.Core
{
    /// <summary>
    /// Reads the value a tween changes.
    /// </summary>
    public delegate T DOGetter<out T>();
}
