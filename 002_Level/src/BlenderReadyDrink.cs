/*
 * Links a ready-drink object to the blender that produced it. At Start it takes the first Blender
 * that has a pending spawn point, stores that point, and clears it on the blender so no other
 * instance claims it. When its own level object enters "AddResource", it tells that blender to
 * leave its state.
 */
using Level.Tutorial;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using UnityEngine;

public class BlenderReadyDrink : MonoBehaviour
{
    [SerializeField] private Blender blender;
    [SerializeField] private NavGraphPoint point;
    private LevelObject levelObject;

    void Start()
    {
        levelObject = GetComponent<LevelObject>();
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnCurrentLevelObject);
        var objects = FindObjectsOfType<Blender>();
      
        foreach (var o in objects)
        {
            // Blenders without a pending point are skipped; if none has one, the serialized
            // blender and point stay unchanged.
            if (o.GetPointBlender() == null) continue;
            blender = o;
            point = o.GetPointBlender();
            o.RemovePoint();
            return;
        }
    }

    private void OnCurrentLevelObject(LevelObjectEvent levelObjectEvent)
    {
        if (levelObjectEvent.Target != levelObject) return;

        if (levelObjectEvent.Target.CurrentStateName == "AddResource")
        {
            blender.ExitState();
        }
    }

    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
    }
}
