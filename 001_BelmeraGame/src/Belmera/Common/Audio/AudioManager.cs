using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Audio
{
    /// <summary>
    /// Plays sounds and the music track, at the sound and music volumes (0 to 1) of the settings;
    /// it starts with the volumes saved in the active profile.
    /// </summary>
    public class AudioManager : ApplicationSingleton<AudioManager>
    {
        [SerializeField] private float _crossFadeDuration = 1f;

        /// <summary>
        /// Every source a sound was played on; a source that has finished is used again for the
        /// next sound of its GameObject.
        /// </summary>
        private readonly List<AudioSource> _soundSources = new List<AudioSource>();

        private AudioSource _musicSource;
        /// <summary>
        /// The track that fades out during a cross-fade.
        /// </summary>
        private AudioSource _previousMusicSource;
        private Coroutine _crossFade;

        /// <summary>
        /// Volume asked for the current track, scaled by the music volume.
        /// </summary>
        private float _musicTrackVolume = 1f;
        private float _soundVolume = 1f;
        private float _musicVolume = 1f;

        protected override void Init()
        {
            _musicSource = gameObject.AddComponent<AudioSource>();
            _previousMusicSource = gameObject.AddComponent<AudioSource>();

            PlayerProfile profile = ProfileManager.Instance.GetActiveProfile<PlayerProfile>();
            _soundVolume = profile.SoundVolume;
            _musicVolume = profile.MusicVolume;
        }

        /// <summary>
        /// Plays the sound on the GameObject of the source, or on the manager's own without one.
        /// Returns the AudioSource used, or null when there is no AudioData.
        /// </summary>
        public AudioSource PlaySound(MonoBehaviour source, AudioData audioData)
        {
            if (audioData == null)
            {
                return null;
            }

            GameObject owner = source != null ? source.gameObject : gameObject;

            _soundSources.RemoveAll(soundSource => soundSource == null);
            AudioSource audioSource = _soundSources.Find(soundSource => soundSource.gameObject == owner && !soundSource.isPlaying);
            if (audioSource == null)
            {
                audioSource = owner.AddComponent<AudioSource>();
                _soundSources.Add(audioSource);
            }

            audioSource.clip = audioData.Sound;
            audioSource.loop = audioData.Loop;
            audioSource.volume = _soundVolume;
            audioSource.Play();

            return audioSource;
        }

        public void StopSound(AudioSource audioSource)
        {
            if (audioSource != null)
            {
                audioSource.Stop();
            }
        }

        /// <summary>
        /// Starts the track, looping; asking for the track that is already playing keeps it playing.
        /// </summary>
        public void PlayMusic(AudioClip music, MusicSwitchType switchType, float volume)
        {
            _musicTrackVolume = volume;

            if (_musicSource.clip == music && _musicSource.isPlaying)
            {
                if (_crossFade == null)
                {
                    _musicSource.volume = _musicTrackVolume * _musicVolume;
                }

                return;
            }

            if (_crossFade != null)
            {
                StopCoroutine(_crossFade);
                _crossFade = null;
            }

            // The track playing now becomes the one that fades out.
            _previousMusicSource.Stop();
            AudioSource previousMusicSource = _musicSource;
            _musicSource = _previousMusicSource;
            _previousMusicSource = previousMusicSource;

            _musicSource.clip = music;
            _musicSource.loop = true;
            _musicSource.Play();

            switch (switchType)
            {
                case MusicSwitchType.Immediate:
                    _previousMusicSource.Stop();
                    _musicSource.volume = _musicTrackVolume * _musicVolume;
                    break;
                case MusicSwitchType.CrossFade:
                    _musicSource.volume = 0f;
                    _crossFade = StartCoroutine(CrossFade());
                    break;
            }
        }

        public void SetSoundVolume(float volume)
        {
            _soundVolume = volume;

            _soundSources.RemoveAll(soundSource => soundSource == null);
            foreach (AudioSource soundSource in _soundSources)
            {
                soundSource.volume = volume;
            }
        }

        public void SetMusicVolume(float volume)
        {
            _musicVolume = volume;

            // A running cross-fade reads the new volume on its next step.
            if (_crossFade == null)
            {
                _musicSource.volume = _musicTrackVolume * _musicVolume;
            }
        }

        /// <summary>
        /// Fades the previous track out and the current one in over _crossFadeDuration, in
        /// unscaled time so that a paused game still switches music.
        /// </summary>
        private IEnumerator CrossFade()
        {
            float previousVolume = _previousMusicSource.volume;
            for (float time = 0f; time < _crossFadeDuration; time += Time.unscaledDeltaTime)
            {
                float part = time / _crossFadeDuration;
                _previousMusicSource.volume = previousVolume * (1f - part);
                _musicSource.volume = _musicTrackVolume * _musicVolume * part;
                yield return null;
            }

            _previousMusicSource.Stop();
            _musicSource.volume = _musicTrackVolume * _musicVolume;
            _crossFade = null;
        }
    }
}
