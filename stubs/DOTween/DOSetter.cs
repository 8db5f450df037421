// Small replacement for DOTween's DOSetter (not DOTween).
namespace DG.Tweening.Core
{
    /// <summary>
    /// Writes the value a tween changes.
    /// </summary>
    public delegate void DOSetter<in T>(T pNewValue);
}
