/*
 * Reorders the Idle task list of the LevelObject so that tasks flagged as priority run first.
 * PriorityTask maps a resource to a task by digit: the last decimal digit in the resource name
 * must equal the last character of a task name. Start must run before PriorityTask, because it
 * captures the original Idle list that every reorder is built from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class PriorityTaskAdditive : MonoBehaviour
{
    [SerializeField] private Resource[] resource;
    private List<Task> taskAdditive;
    private LevelObject levelObject;
    [SerializeField] private List<Task> listTaskpriority;

    public Resource[] Resource => resource;

    private void Start()
    {
        listTaskpriority = new List<Task>();
        levelObject = GetComponent<LevelObject>();
        taskAdditive = levelObject.GetArrayTaskState("Idle").ToList();
    }
    
    public void PriorityTask(Resource resource, bool isPriority)
    {
        // For a name such as "Dish12" the digits are "12", and value becomes 2. A name without
        // digits leaves value at 0.
        var digits = String.Join("", resource.name.Where(char.IsDigit));
        int.TryParse(digits, out int value);
        value = value % 10;
        Debug.Log(levelObject.name + " value " + value + " isPriority " + isPriority.ToString());
        
        for (int i = 0; i < taskAdditive.Count; i++)
        {
            // The last task in the Idle list is never matched, so it can't be added to or removed
            // from the priority list.
            if (i != taskAdditive.Count - 1)
            {
                int valueTask = 0;
                valueTask = Convert.ToInt32(taskAdditive[i].name.Last().ToString());
                Debug.Log("valueTask " + valueTask);
                if (valueTask == value )
                {
                    // Adding appends to the priority list, so priority tasks keep the order in
                    // which they were flagged.
                    if (isPriority)
                    {
                        Debug.Log(" Добавили в список задачу под номером " + valueTask);
                        listTaskpriority.Add(taskAdditive[i]);
                        break;
                    }
                    else
                    {
                        Debug.Log(" Удалили из списка задачу под номером " + valueTask);
                        listTaskpriority.Remove(taskAdditive[i]);
                        break;
                    }
                }
            }
        }

        // The priority tasks come first, once each, followed by the Idle tasks not among them.
        List<Task> resultArray = new List<Task>();
        resultArray.AddRange(listTaskpriority.Distinct());
        resultArray.AddRange(taskAdditive.Where(task => !listTaskpriority.Contains(task)));
        levelObject.SetArrayTaskState(resultArray);
    }
}
