/*
 * Hides the slot points of one group (plate, freezer or stock) that the current level's upgrade
 * does not yet unlock, once, in Awake. The number of unlocked slots comes from the level config.
 * It is read as LevelConfig_Manual first, and as TastySecretsLevelConfig only if that cast gives
 * null. Only the plate group also shows lock sprites over its locked slots.
 */
using System.Collections.Generic;
using Level;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;


public enum GropSlots
{
    plate,
    freezer,
    stock,
}
public class PlaceManagerUpgrade : MonoBehaviour
{
    [SerializeField] private List<GameObject> listPointPlace;
    [SerializeField] private List<SpriteRenderer> listCloseSprite;
    
    /// <summary>
    /// Chooses which block of ConfigSlots is read, and whether listCloseSprite is touched at all.
    /// </summary>
    [SerializeField] private GropSlots gropSlots;

    private void Awake()
    {
        CalculateSlotsToUpgrade();
    }
    
    /// <summary>
    /// upgrade is the upgradeDo of the PriceCostUpgrade entry at the index that GetCountResource
    /// returns when given that list's last index. When the config matches neither type, upgrade
    /// stays 0 and every slot counts as locked.
    /// </summary>
    private void CalculateSlotsToUpgrade()
    {
        LevelConfig configLevel = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        var levelConfig = configLevel as TastySecretsLevelConfig;
        var configLevelManual = configLevel as LevelConfig_Manual;
        
        float upgrade = 0;
        
        switch (gropSlots)
        {
            case GropSlots.plate:
                if (configLevelManual != null)
                {
                    upgrade = configLevelManual.ConfigSlots.blockPlate.PriceCostUpgrade[
                            configLevelManual.ConfigSlots.blockPlate.GetCountResource(configLevelManual.ConfigSlots.blockPlate.PriceCostUpgrade.Count - 1)]
                        .upgradeDo;
                }
                else if (levelConfig != null)
                {
                    upgrade = levelConfig.ConfigSlots.blockPlate.PriceCostUpgrade[
                            levelConfig.ConfigSlots.blockPlate.GetCountResource(levelConfig.ConfigSlots.blockPlate.PriceCostUpgrade.Count - 1)]
                        .upgradeDo;
                }
                
                for (int i = 0; i < listCloseSprite.Count; i++)
                {
                    // Same as i >= upgrade. With upgrade 2, sprites 0 and 1 are left as they are,
                    // and every sprite from index 2 on is shown.
                    if (i > upgrade-1)
                    {
                        listCloseSprite[i].gameObject.SetActive(true);
                    }
                }
                
                break;
            case GropSlots.freezer:
                if (configLevelManual != null)
                {
                    upgrade = configLevelManual.ConfigSlots.blockFreezer.PriceCostUpgrade[
                            configLevelManual.ConfigSlots.blockFreezer.GetCountResource(configLevelManual.ConfigSlots.blockFreezer.PriceCostUpgrade.Count - 1)]
                        .upgradeDo;
                }
                else if (levelConfig != null)
                {
                    upgrade = levelConfig.ConfigSlots.blockFreezer.PriceCostUpgrade[
                            levelConfig.ConfigSlots.blockFreezer.GetCountResource(levelConfig.ConfigSlots.blockFreezer.PriceCostUpgrade.Count - 1)]
                        .upgradeDo;
                }
                break;
            case GropSlots.stock:
                if (configLevelManual != null)
                {
                    upgrade = configLevelManual.ConfigSlots.blockStock.PriceCostUpgrade[
                            configLevelManual.ConfigSlots.blockStock.GetCountResource(configLevelManual.ConfigSlots.blockStock.PriceCostUpgrade.Count - 1)]
                        .upgradeDo;
                }
                else if (levelConfig != null)
                {
                    upgrade = levelConfig.ConfigSlots.blockStock.PriceCostUpgrade[
                            levelConfig.ConfigSlots.blockStock.GetCountResource(levelConfig.ConfigSlots.blockStock.PriceCostUpgrade.Count - 1)]
                        .upgradeDo;
                }
                break;
        }
        
        
        // Runs for every group. Points at an index at or above upgrade are deactivated, so with
        // upgrade 3 and five points the last two are hidden. No point is ever re-enabled here.
        for (int i = 0; i < listPointPlace.Count; i++)
        {
            if (i > upgrade - 1)
            {
                listPointPlace[i].gameObject.SetActive(false);
            }
        }

    }
    
}
