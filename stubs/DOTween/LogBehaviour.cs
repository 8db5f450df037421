// Small replacement for DOTween's LogBehaviour (not DOTween).
namespace DG.Tweening
{
    /// <summary>
    /// How much DOTween logs; this replacement logs nothing.
    /// </summary>
    public enum LogBehaviour
    {
        ErrorsOnly
    }
}
