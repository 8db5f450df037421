using UnityEngine;

namespace Belmera.Common.Audio
{
    /// <summary>
    /// A sound and how it plays.
    /// </summary>
    [CreateAssetMenu(menuName = "Belmera/Audio/Audio data", fileName = "AudioData")]
    public class AudioData : ScriptableObject
    {
        [SerializeField] private AudioClip _sound;
        [SerializeField] private bool _loop;
        /// <summary>
        /// An interruptable sound is stopped when the state that started it ends; others play to
        /// their end.
        /// </summary>
        [SerializeField] private bool _interruptable;

        public AudioClip Sound => _sound;

        public bool Loop => _loop;

        public bool Interruptable => _interruptable;
    }
}
