/*
 * Function from T to R with a named variable; T is contravariant and R is covariant.
 */
namespace Calnorex.Commons.Functions
{
    public interface IFunction<in T, out R>
    {
        string Var { get; }

        R Eval(T x);
    }
}
