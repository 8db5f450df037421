using System;
using UnityEngine;

namespace Belmera.Utils
{
    /// <summary>
    /// Condition set in the inspector: an operator and the value to compare with.
    /// </summary>
    [Serializable]
    public class ValueComparer
    {
        [SerializeField] private ComparisonOperator _operator;
        [SerializeField] private float _value;

        /// <summary>
        /// Whether "value operator configured value" holds, e.g. 2 Greater 0.
        /// </summary>
        public bool IsValidValue(float value)
        {
            switch (_operator)
            {
                case ComparisonOperator.Equal:
                    return value == _value;
                case ComparisonOperator.NotEqual:
                    return value != _value;
                case ComparisonOperator.Less:
                    return value < _value;
                case ComparisonOperator.LessOrEqual:
                    return value <= _value;
                case ComparisonOperator.Greater:
                    return value > _value;
                case ComparisonOperator.GreaterOrEqual:
                    return value >= _value;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
