using System;
using System.Collections.Generic;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// One named state of a level object, with the tasks a click on the object offers in it, first
    /// choice first.
    /// </summary>
    [Serializable]
    public class LevelObjectState
    {
        [SerializeField] private string _name;
        [SerializeField] private List<Task> _tasks = new List<Task>();

        public string Name => _name;

        public List<Task> Tasks
        {
            get => _tasks;
            set => _tasks = value;
        }
    }
}
