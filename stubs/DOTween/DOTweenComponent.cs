// Small replacement for DOTween's DOTweenComponent (not DOTween).
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// The hidden behaviour whose Update advances the tweens. Tweens run on unscaled time, as the
    /// game's tween settings have them: its pause menu and level-end panel animate while the level
    /// is paused (Level.Paused stops scaled time).
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.unscaledDeltaTime);
        }
    }
}
