using System;

namespace Calnorex.Commons.Matchers.Operators
{
    /// <summary>
    /// Compares two values by one of the operator types (eq, ne, lt, le, gt, ge), the first
    /// value on the left.
    /// </summary>
    public class RelationalOperator<T> : IRelationalOperator<T> where T : IComparable<T>
    {
        public RelationalOperator(OperatorType type)
        {
            Type = type;
        }

        public OperatorType Type { get; private set; }

        public bool Operate(T value1, T value2)
        {
            int comparison = value1 == null ? (value2 == null ? 0 : -1) : value1.CompareTo(value2);
            if (Type == OperatorType.Eq) return comparison == 0;
            if (Type == OperatorType.Ne) return comparison != 0;
            if (Type == OperatorType.Lt) return comparison < 0;
            if (Type == OperatorType.Le) return comparison <= 0;
            if (Type == OperatorType.Gt) return comparison > 0;
            return comparison >= 0;
        }
    }
}
