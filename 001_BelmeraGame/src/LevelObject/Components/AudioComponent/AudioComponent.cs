/*
 * Level object component that plays the AudioData of its current state through the scene
 * AudioManager. It tracks each playing sound by its AudioData, so the same data is not started
 * twice while tracked. Sounds start once a state finishes activating. On deactivation only
 * interruptable or looping sounds are stopped, but every entry is forgotten. PlaySound and
 * StopSound manage sounds outside the state flow and use the same dictionary.
 */
using System.Collections.Generic;
using Belmera.Common.Audio;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.AudioComponent
{
	public class AudioComponent : BaseComponent<AudioComponentState, AudioComponentStateType>
	{
		private List<AudioSource> _audioSources;
		private Dictionary<AudioData, AudioSource> _activeSounds;

		public List<AudioSource> AudioSources => _audioSources;

		protected override void Awake()
		{
			base.Awake();

			_audioSources = new List<AudioSource>();
			_activeSounds = new Dictionary<AudioData, AudioSource>();
		}
		
		private void OnDestroy()
		{
			foreach (AudioSource audioSource in GetComponents<AudioSource>())
			{
				// The ?. skips stopping when no AudioManager instance is available.
				SceneSingleton<AudioManager>.Instance?.StopSound(audioSource);
			}
			_audioSources.Clear();
		}

		protected override void ActivateCurrentState()
		{
		}

		protected override void OnActivationComplete()
		{
			if (CurrentState == null || CurrentState.AudioDataList == null)
			{
				return;
			}
			
			foreach (AudioData audioData in CurrentState.AudioDataList)
			{
				if (!_activeSounds.ContainsKey(audioData))
				{
					// With no AudioManager, null is stored, so this data still counts as active.
					_activeSounds.Add(audioData, SceneSingleton<AudioManager>.Instance?.PlaySound(this, audioData));
				}
			}
		}

		protected override void DeactivateCurrentState()
		{
			foreach (AudioData audioData in _activeSounds.Keys)
			{
				if (audioData.Interruptable || audioData.Loop)
				{
					SceneSingleton<AudioManager>.Instance?.StopSound(_activeSounds[audioData]);
				}
			}
			
			// Non-interruptable one-shot sounds keep playing but are dropped from tracking, so a
			// later state can start them again.
			_activeSounds.Clear();
		}

		public void PlaySound(AudioData audioData)
		{
			if (_activeSounds.ContainsKey(audioData))
			{
				return;
			}
			
			_activeSounds.Add(audioData, SceneSingleton<AudioManager>.Instance.PlaySound(this, audioData));
		}

		public void StopSound(AudioData audioData)
		{
			if (!_activeSounds.ContainsKey(audioData))
			{
				return;
			}
			
			SceneSingleton<AudioManager>.Instance.StopSound(_activeSounds[audioData]);
			_activeSounds.Remove(audioData);
		}

		public void SetListAudioData(List<AudioData> audioDatas)
		{
			for (int i = 0; i < ComponentStates.Count; i++)
			{
				// Every state's list is replaced, not appended to, with the same sounds.
				ComponentStates[i].AudioDataList.Clear();
				ComponentStates[i].AudioDataList.AddRange(audioDatas);
			}
		}
	}
}
