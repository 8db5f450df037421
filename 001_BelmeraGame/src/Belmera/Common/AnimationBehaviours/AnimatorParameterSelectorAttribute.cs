using UnityEngine;

namespace Belmera.Common.AnimationBehaviours
{
    /// <summary>
    /// Inspector drawer marker: the string field holds the name of an Animator parameter.
    /// </summary>
    public class AnimatorParameterSelectorAttribute : PropertyAttribute
    {
    }
}
