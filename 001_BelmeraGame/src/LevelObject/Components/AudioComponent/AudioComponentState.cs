/*
 * Audio component state, matched to LevelObject state names like any BaseComponentState;
 * AudioDataList returns the serialized list itself, so callers who change it change the state's
 * own entries.
 */
using System.Collections.Generic;
using Belmera.Common.Audio;
using Belmera.Game.LevelObject.Components.StatesMachine;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.AudioComponent
{
    /// <summary>
    /// Sounds played while the state is current.
    /// </summary>
    [System.Serializable]
    public class AudioComponentState : BaseComponentState<AudioComponentStateType>
    {
        [SerializeField] private List<AudioData> _audioDataList = new List<AudioData>();

        public List<AudioData> AudioDataList => _audioDataList;
    }
}
