/*
 * Keeps a queue of level objects whose labels the player clicked and passes them to the task
 * manager one at a time. A click adds an object to the queue. A click on an object that is already
 * queued, while the player is free, withdraws it and cancels its task. A polling coroutine starts
 * the front object's task whenever the isNextTask gate is down. The gate stays up until a
 * completion by Player, a cancel or a removal lowers it. Each queued object's tooltip is switched
 * on while it waits and off when it leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class ContextMenu:SceneSingleton<ContextMenu>
{
    [SerializeField] private AudioData sounddTask;
    private List<LevelObject> _levelObjectsQueue;
    public List<LevelObject> LevelObjectsQueue => _levelObjectsQueue;


    /// <summary>
    /// Gate for the coroutine: it is true while the front object has a task in flight, so only one
    /// queued object is worked at a time.
    /// </summary>
    private bool isNextTask;
   

    protected override void Init()
    {
        _levelObjectsQueue = new List<LevelObject>();
        EventManager.Instance.AddEventListener<LevelMouseEvent>(OnLevelMouseEventHandler);
        EventManager.Instance.AddEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);
        StartCoroutine(NextInQueueCorutine());
    }
    

    /// <summary>
    /// An object without a WorkComponent returns early and stays in the queue. Otherwise the object
    /// leaves the queue, and any running task is cancelled with the gate dropped so the next object
    /// can start.
    /// </summary>
    public void RemoveLevelObjectQueue(LevelObject levelObject)
    {
        var workComponent = levelObject.GetComponent<WorkComponent>();
        
        if (workComponent == null)
        {
            return;
        }

        _levelObjectsQueue.Remove(levelObject);

        if (workComponent.CurrentTask != null)
        {
            TaskManager.Instance.CancelTask(workComponent.CurrentTask);
            isNextTask = false;
        }
    }


    private void OnTaskInQueueEvent(TaskInQueueEvent taskInQueueEvent)
    {
        // Only completions whose first worker is the object named Player count. The task's
        // Initiator leaves the queue and its Target's tooltip is hidden, which lets the coroutine
        // pick the next entry.
        if (taskInQueueEvent.EventSubtype == TaskManagerEventType.TaskCompleted)
        {
            if (taskInQueueEvent.Target.Workers[0].name != "Player")
            {
                return;
            }
            
            _levelObjectsQueue.Remove(taskInQueueEvent.Target.Initiator);
            isNextTask = false;
            CancelToolTip(taskInQueueEvent.Target.Target);
        }
    }
    
    
    private IEnumerator NextInQueueCorutine()
    {
        while (true)
        {
            yield return null;

            // Example: queue [A, B] with the gate down. After 0.1 s the gate goes up and A's task
            // is added. Nothing more happens until A's completion lowers the gate, and then B is
            // started the same way.
            if (_levelObjectsQueue.Count > 0)
            {
                if (isNextTask == false)
                {
                    yield return new WaitForSeconds(0.1f);
                    isNextTask = true;
                    NextInQueue();
                }
            }
        }
    }


    protected override void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<LevelMouseEvent>(OnLevelMouseEventHandler);
        EventManager.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);

        base.OnDestroy();
    }

    private void OnLevelMouseEventHandler(LevelMouseEvent levelMouseEvent)
    {
        if (levelMouseEvent.EventSubtype != LevelMouseEventType.LabelClicked)
            return;

        var levelObject = levelMouseEvent.Target as LevelObject;

        if (levelObject == null || levelObject.name == "Player")
            return;


        var workComponent = levelObject.GetComponent<WorkComponent>();


        // A second click on a queued object withdraws it only while the player is not busy. When
        // the player is busy, the click falls to the else branch, which replays the sound and
        // tooltip but adds no duplicate.
        if (workComponent != null && PlayerController.Instance.IsPlayerIsNotWorkToClean() && _levelObjectsQueue.Contains(levelObject))
        {
            _levelObjectsQueue.Remove(levelObject);
            
            CancelToolTip(levelObject);
            
            
            if (workComponent.CurrentTask != null)
            {
                TaskManager.Instance.CancelTask(workComponent.CurrentTask);
                isNextTask = false;
            }

            if (_levelObjectsQueue.Count < 1)
            {
                isNextTask = false;
            }

            return;
        }
        else
        {
           var toolTip = levelObject.GetComponentInChildren<ToolTip>();
           if (toolTip != null)
           {
               toolTip.CurrentLevelObject(true);
           }
           
           AudioManager.Instance.PlaySound(null, sounddTask);

            if (_levelObjectsQueue.Contains(levelObject) == false)
            {
                _levelObjectsQueue.Add(levelObject);
            }
        }  
        
        // Walks backwards so that removals don't shift entries still to be visited. This drops
        // objects destroyed since they were queued.
        for (int i = _levelObjectsQueue.Count - 1; i >= 0; i--)
        {
            if (_levelObjectsQueue[i] == null)
            {
                _levelObjectsQueue.Remove(_levelObjectsQueue[i]);
            }
        }
    }
    
    private void NextInQueue()
    {
        // The queue can empty during the coroutine's 0.1 s wait, so the gate is lowered here
        // instead of being left up.
        if (_levelObjectsQueue.Count == 0)
        {
            isNextTask = false;
            return;
        }

        var sel = _levelObjectsQueue[0];

        // A destroyed front entry is dropped so the next one can run.
        if (sel == null)
        {
            _levelObjectsQueue.RemoveAt(0);
            isNextTask = false;
            return;
        }

      if (sel.CurrentState?.Tasks != null)
      {
          // Only the first available task is acted on, and a null entry ends the scan.
          foreach (var currenTask in sel.CurrentState.Tasks)
          {
              if (currenTask == null)
              {
                  break;
              }
          
              if (currenTask.IsTaskAvailable(sel))
              {
                  // Objects whose name contains WaitingArea skip the check below. They get their
                  // task unless ResourceManager reports empty, and in that case the break leads to
                  // their removal at the end.
                  if (sel.name.Contains("WaitingArea"))
                  {

                      if (ResourceManager.Instance.IsEmptyResource() == true)
                      {
                          CancelToolTip(sel);   
                          break;
                      }
              
                      TaskManager.Instance.AddTask(sel, currenTask);
                      return;
                  }

                  // The task is added only when resources are full or TaskCheck reports the object
                  // missing. In any other case the object is dropped and ColorCloud is called
                  // instead.
                  if (ResourceManager.Instance.IsFullResource() == false && TaskCheck.Instance.IsMissLevelObject(sel) == false)
                  {
                      CancelToolTip(sel);
                      _levelObjectsQueue.Remove(sel);
                      ResourceManager.Instance.ColorCloud();
                      isNextTask = false;
                      return;
                  }

                  TaskManager.Instance.AddTask(sel, currenTask);

                  return;
              }
          }
      }

      // Reached when the object has no tasks, no task was available or the scan broke; the object
      // leaves the queue so the next one can run.
      CancelToolTip(sel);
      isNextTask = false;
      _levelObjectsQueue.Remove(sel);
    }


    private void CancelToolTip(LevelObject levelObject)
    {
        var toolTip = levelObject.GetComponentInChildren<ToolTip>();

        if (toolTip != null)
        {
            toolTip.CurrentLevelObject(false);
        }
    }
}
