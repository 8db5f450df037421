using System;
using Belmera.Game.LevelObject.Components.StatesMachine;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Common.Areas
{
    /// <summary>
    /// Area state: a circle of Radius around the area component.
    /// </summary>
    [Serializable]
    public class AbstractAreaComponentState : BaseComponentState<AbstractAreaComponentStateType>
    {
        [SerializeField] private float _radius;

        public float Radius => _radius;
    }
}
