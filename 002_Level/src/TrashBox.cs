/*
 * Empties the resource cloud when its LevelObject refreshes into the state named nameState, then
 * puts the object back to Idle. The handler is attached on enable and removed on disable, so a
 * disabled box reacts to nothing.
 */
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;


public class TrashBox : MonoBehaviour
{
    LevelObject levelObject;

    [SerializeField] private string nameState;
    // OnEnable is called each time the object is enabled
    void OnEnable()
    {
        levelObject = GetComponent<LevelObject>();
        levelObject.onRefreshState += CurrentState;
    }

    private void CurrentState()
    {
        if (levelObject.CurrentStateName == nameState)
        {
            SceneSingleton<ResourceManager>.Instance.RemoveResourceCloud();
            levelObject.CurrentStateName = "Idle";
        }
    }

    private void OnDisable()
    {
        levelObject.onRefreshState -= CurrentState;
    }
}
