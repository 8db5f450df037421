// Small replacement for DOTween's DOTweenComponent (not DOTween).
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// The hidden behaviour whose Update advances the tweens by the frame's scaled time.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour, IDOTweenInit
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
