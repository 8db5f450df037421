/*
 * Sets the frying animator's Working flag from the cook's level-object events: a state name
 * containing "WorkDishes", such as WorkDishes_1, turns it on, and any other state of that object
 * turns it off. Events for other objects are ignored.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using UnityEngine;

public class Frying : MonoBehaviour
{
    [SerializeField]
    private Animator animatorFrying;
    
    [SerializeField]
    private LevelObject cookLevelObject;

    private void Start()
    {
        EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnLevelObjectEvent(LevelObjectEvent levelObjectEvent)
    {
        if (levelObjectEvent.Target != cookLevelObject)
        {
            return;
        }
        
        if (levelObjectEvent.Target.CurrentStateName.Contains("WorkDishes"))
        {
            animatorFrying.SetBool("Working", true);
            
            return;
        }

        animatorFrying.SetBool("Working", false);

    }
     private void OnDestroy()
     {
        EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
     }
}
