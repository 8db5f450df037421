/*
 * Starts the level music and hands the remaining sound list to the AudioComponent. The list comes
 * from whichever of the two config types the level uses.
 */
using UnityEngine;
using Belmera.Common.Audio;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using Level;

public class AudioTastySecrets : MonoBehaviour
{
    private AudioComponent audioComponent;
    private TastySecretsLevelConfig config;
    private LevelConfig_Manual configManual;

    void Start()
    {
        audioComponent = GetComponent<AudioComponent>();

        LevelConfig lc = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        config = lc as TastySecretsLevelConfig;
        configManual = lc as LevelConfig_Manual;
        var list = (config != null) ? config.ListAudioData : configManual.ListAudioData;

        // Entry 0 is the music, so the component gets everything after it. With 4 entries it
        // receives entries 1–3. With only one entry it receives an empty list.
        audioComponent.SetListAudioData(list.GetRange(1, list.Count - 1));
        SceneSingleton<AudioManager>.Instance.PlayMusic(list[0].Sound, MusicSwitchType.Immediate, 1f);
    }
}
