/*
 * Holds serialized task sets for a scene: tasks for each client, cook tasks for take-away dishes,
 * and level objects that are kept when the cloud is full. CheckNextTask cancels every queued task
 * whose target is not in that kept list and sets the player to Idle when the queue was empty. The
 * task getters return the first task whose TaskCostsNew list is empty. OnDestroy clears those
 * lists on all tasks, so later lookups find them empty again.
 */
using System.Collections.Generic;
using Belmera.Utils.Singleton;
using System.Linq;
using Belmera.Game.TaskManagement;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using UnityEngine;
using Level;
using Level.Tutorial;

[System.Serializable]
public class ClientTask
{
    [SerializeField] string client = string.Empty;
    [SerializeField] private Task[] taskClient;
    public string Client => client;
    public Task GetTaskClient()
    {
        // First throws InvalidOperationException when no task has an empty cost list; GetTaskCook
        // returns null in that case.
        return taskClient.First(task => task.TaskCostsNew.Count < 1);

    }
    public void CleanTask()
    {
        if (taskClient.Length < 1)
            return;
        for (int i = 0; i < taskClient.Length; i++)
            taskClient[i].TaskCostsNew.Clear();
    }
}
public class TaskCheck : SceneSingleton<TaskCheck>
{
    [Header("LevelObject Которые мы  будем пропускать когда облако полное")]
    [SerializeField] private List<LevelObject> listMissLevelObject;

    [Header("Клиенты и их Task")]
    [SerializeField] private List<ClientTask> listTaskClient;

    [Header("Повар и задачидля блюда с собой")]
    [SerializeField] private List<Task> listTaskCook;
    public List<LevelObject> ListMissLevelObject => listMissLevelObject;

    protected override void Init()
    {

    }
    public void CheckNextTask()//если облако полное и задачи отображене, то проверка на наличие задач.
    {
        List<TaskInQueue> current = SceneSingleton<TaskManager>.Instance.GetTaskList();
        for (int i = 0; i < current.Count; i++)
        {
            // Targets not in listMissLevelObject are cancelled, so only the listed objects keep
            // their tasks.
            if (!listMissLevelObject.Contains(current[i].Target))
            {
                SceneSingleton<TaskManager>.Instance.CancelTask(current[i]);
            }
        }

        // Uses the list fetched at the start, so Idle is set only when that list was empty.
        if (current.Count < 1)
            SceneSingleton<PlayerController>.Instance.CurrentState("Idle");
    }
    public bool IsMissLevelObject(LevelObject levelObject)
    {
        // Matches by object name, so any object with the same name as a listed one counts.
        return listMissLevelObject.FirstOrDefault(missObject => missObject.name == levelObject.name) != null;
    }
    public Task GetTaskClient(string client)
    {
        for (int i = 0; i < listTaskClient.Count; i++)
        {
            // Matches when the stored client string contains the argument. Stored "Client_Girl"
            // matches "Girl"; the first match in list order wins.
            if (listTaskClient[i].Client.Contains(client))
            {
                return listTaskClient[i].GetTaskClient();
            }
        }
        return null;
    }
    public Task GetTaskCook()
    {

        return listTaskCook.FirstOrDefault(task => task.TaskCostsNew.Count < 1);
    }
    public Task TaskOnResource(Resource resource)
    {
        for (int i = 0; i < listTaskCook.Count; i++)
        {
            for (int w = 0; w < listTaskCook[i].TaskCostsNew.Count; w++)
            {
                // Returns the first cook task that has a cost with this resource, or null when
                // none has.
                if (listTaskCook[i].TaskCostsNew[w].Resource == resource)
                    return listTaskCook[i];
            }
        }
        return null;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Every client task and cook task has its cost list cleared when this object is destroyed.
        listTaskClient.ForEach(taskClient =>
        {
            taskClient.CleanTask();
        });
        listTaskCook.ForEach(task =>
        {
            task.TaskCostsNew.Clear();
        });
    }
}
