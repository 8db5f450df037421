/*
 * Enables the ability buttons that the current level's config allows. It reads the config from the
 * Level singleton and accepts either of two config types with the same three flags. If the config
 * is neither type, no button is touched.
 */
using UnityEngine;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using Level;

public class AbilitiesManager : MonoBehaviour
{
    [SerializeField] private GameObject quickLikeABunny;
    [SerializeField] private GameObject turnUpTheHeat;
    [SerializeField] private GameObject moneyMakeMoney;

    void Start()
    {
        LevelConfig config = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;

        // Both casts use as, so the one that does not match is simply null rather than throwing.
        TastySecretsLevelConfig configLTS = config as TastySecretsLevelConfig;
        LevelConfig_Manual configLMan = config as LevelConfig_Manual;

        // The TastySecrets config is checked first. The manual config is consulted only when that
        // cast failed.
        if (configLTS != null)
        {
            if (configLTS.QuickLikeABunny)
            {
                // Buttons are only ever activated here, never deactivated, so one already active
                // in the scene stays active whatever its flag says.
                quickLikeABunny.SetActive(true);
            }

            if (configLTS.TurnUpTheHeat)
            {
                turnUpTheHeat.SetActive(true);
            }

            if (configLTS.MoneyMakeMoney)
            {
                moneyMakeMoney.SetActive(true);
            }
        }
        else if (configLMan != null)
        {
            if (configLMan.QuickLikeABunny)
            {
                quickLikeABunny.SetActive(true);
            }

            if (configLMan.TurnUpTheHeat)
            {
                turnUpTheHeat.SetActive(true);
            }

            if (configLMan.MoneyMakeMoney)
            {
                moneyMakeMoney.SetActive(true);
            }
        }
    }
}
