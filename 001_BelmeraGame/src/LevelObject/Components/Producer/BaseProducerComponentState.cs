/*
 * Base settings shared by producer states: the cycle length in seconds, Time, which
 * BaseProducerComponent divides elapsed time by on each tick.
 */
using Belmera.Game.LevelObject.Components.StatesMachine;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer
{
    public class  BaseProducerComponentState : BaseComponentState<BaseProducerComponentStateType>
    {
        [SerializeField] private float _time;
        
        public float Time
        {
            get => _time;
            set => _time = value;
        }
        
    }
}
