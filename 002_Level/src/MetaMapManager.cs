/*
 * Keeps one object across scene loads that holds the level config chosen for the next level and
 * the current restaurant. SetConfig stores a pair of configs and GetConfig returns one of them.
 * Init subscribes to scene-switch events and starts a delayed scan. The scan runs 1.5 seconds
 * after Init and again after each finished load of a scene listed in nameScene. It clears
 * listConfigRestaurant and rebuilds listLevels from the scene's MetaMapsLevel objects.
 * ConfigRestaurant pairs the two config types with a scene name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Level;
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MetaMapManager : ApplicationSingleton<MetaMapManager>
{
    [SerializeField] private string[] nameScene;
    [SerializeField] private List<ConfigRestaurant> listConfigRestaurant;
    [SerializeField] MetaMapsLevel currentRestaurant;

    private List<MetaMapsLevel> listLevels;
    public List<ConfigRestaurant> ListConfigRestaurant => listConfigRestaurant;



    private TastySecretsLevelConfig config;
    private LevelConfig_Manual configManual;
    public MetaMapsLevel CurrentRestaurant => currentRestaurant;

    protected override void Init()
    {
        EventManager.Instance.AddEventListener<SceneSwitcherEvent>(OnSceneSwitherEvent);
        // Because the object survives loads, the listener is added once and keeps receiving events
        // from later scenes.
        DontDestroyOnLoad(gameObject);
        StartCoroutine(Delay());

    }
    public LevelConfig GetConfig()
    {
        // The TastySecretsLevelConfig wins when both are set; with neither set, null is returned.
        if (config != null)
            return config;
        else
        if (configManual != null)
            return configManual;
        return null;
    }
    public void SetConfig(TastySecretsLevelConfig config, LevelConfig_Manual configManual)
    {
        this.config = config;
        this.configManual = configManual;
    }
    public void SetLevel(MetaMapsLevel restaurant)
    {
        // Copies only ResourceLevel into the serialized currentRestaurant, which must already be
        // assigned.
        currentRestaurant.ResourceLevel = restaurant.ResourceLevel;
    }
    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(1.5f);
        // Each scan empties listConfigRestaurant and replaces listLevels.
        listConfigRestaurant.Clear();
        listLevels = new List<MetaMapsLevel>();
        List<MetaMapsLevel> levels = FindObjectsOfType<MetaMapsLevel>().ToList();


        // Iterates backwards so that a removal doesn't shift unchecked items into skipped
        // positions.
        for (int i = levels.Count - 1; i >= 0; i--)
        {
            if (levels[i].number == 0)
                levels.Remove(levels[i]);
        }
        // Levels numbered 1, 3, 2 end up as 3, 2, 1; number 0 has already been dropped.
        listLevels.AddRange(levels.OrderByDescending(level => level.number));
    }
    private void OnSceneSwitherEvent(SceneSwitcherEvent switcherEvent)
    {
        if (switcherEvent.EventSubtype == SceneSwitcherEventType.LoadingSceneFinished)
        {
            // Only scenes named in nameScene trigger a rescan.
            if (nameScene.Contains(SceneManager.GetActiveScene().name))
            {
                StartCoroutine(Delay());
            }
        }

    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The ?. skips removal when no EventManager instance exists at that point.
        EventManager.Instance?.RemoveEventListener<SceneSwitcherEvent>(OnSceneSwitherEvent);

    }

}
[System.Serializable]
public class ConfigRestaurant
{
    [SerializeField] private TastySecretsLevelConfig config;
    [SerializeField] private LevelConfig_Manual configManual;
    [SerializeField] private string nameScene = string.Empty;
    public ConfigRestaurant(TastySecretsLevelConfig config, LevelConfig_Manual configManual, string nameScene)
    {
        this.config = config;
        this.configManual = configManual;
        this.nameScene = nameScene;
    }
    public string GetNameScene() => nameScene;
}
