/*
 * Adds each client's wait time to a running total and reports the new total to the wait-time goal.
 * Init does nothing.
 */
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;

public class WaitTimeUI : SceneSingleton<WaitTimeUI>
{
    private float goalWaitTime;

    protected override void Init()
    {
    }

    public void SetCurrentTimeClient(float clientTime)
    {
        goalWaitTime += clientTime;
        GoalManager.Instance.onCurrentValueWaitTimeGoal?.Invoke(goalWaitTime);
    }
}
