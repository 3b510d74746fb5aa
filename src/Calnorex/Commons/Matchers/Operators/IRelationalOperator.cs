/*
 * Compares two values of type T and reports which operator type it is.
 */
namespace Calnorex.Commons.Matchers.Operators
{
    public interface IRelationalOperator<T>
    {
        OperatorType Type { get; }

        bool Operate(T value1, T value2);
    }
}
