/*
 * Hides the waiting-area objects beyond the count the current level config allows. The count is
 * read from the block stock upgrade table of either a manual or a TastySecrets level config. The
 * manual config is checked first. If neither type matches, the count stays 0 and every object is
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;

using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using Level;

public class WaitingAreaManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> listGameObjects;

    private int countGameObject;
    private void Start()
    {
        LevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        Level.TastySecretsLevelConfig tastySecretsLevelConfig = levelConfig as Level.TastySecretsLevelConfig;
        LevelConfig_Manual manual = levelConfig as LevelConfig_Manual;

        if (manual != null)
        {
            // Indexes PriceCostUpgrade with the value GetCountResource returns when given the
            // table's last index, and takes upgradeDo from that entry as the number of objects to
            // keep.
            countGameObject = manual.ConfigSlots.blockStock.PriceCostUpgrade[
                manual.ConfigSlots.blockStock.GetCountResource(manual.ConfigSlots.blockStock.PriceCostUpgrade.Count - 1)].upgradeDo;
        }

        else if (tastySecretsLevelConfig != null)
        {
            countGameObject = tastySecretsLevelConfig.ConfigSlots.blockStock.PriceCostUpgrade[
                tastySecretsLevelConfig.ConfigSlots.blockStock.GetCountResource(tastySecretsLevelConfig.ConfigSlots.blockStock.PriceCostUpgrade.Count - 1)].upgradeDo;
        }

        for (int i = 0; i < listGameObjects.Count; i++)
        {
            // Keeps the first countGameObject entries: with a count of 2, indexes 0 and 1 stay
            // active and index 2 onward is disabled.
            if (i + 1 > countGameObject)
            {
                listGameObjects[i].SetActive(false);
            }
        }
    }
}
