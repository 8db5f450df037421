using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// Inspector drawer marker: offers the states of the level object on the GameObject field named
    /// by the argument.
    /// </summary>
    public class StatesListSelectorAttribute : PropertyAttribute
    {
        public StatesListSelectorAttribute(string gameObjectFieldName)
        {
        }
    }
}
