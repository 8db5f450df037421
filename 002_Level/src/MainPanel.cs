/*
 * Shows the current level number, taken from whichever level config the level holds, generated or
 * manual, and formatted as a whole number.
 */
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

public class MainPanel : SceneSingleton<MainPanel>
{
    [SerializeField] private TextMeshProUGUI numberLevel;

    private Level.TastySecretsLevelConfig config;
    private LevelConfig_Manual configManual;

    protected override void Init()
    {
        Belmera.Game.Level.LevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        config = levelConfig as Level.TastySecretsLevelConfig;
        configManual = levelConfig as LevelConfig_Manual;

        // The F0 format prints the number without decimal places.
        numberLevel.text = (config != null ? config.NumberLevel : configManual.NumberLevel).ToString("F0");
    }
}
