/*
 * Evaluates a double-to-double function against an operation context.
 */
using Calnorex.Commons.Contexts;

namespace Calnorex.Commons.Functions.Evaluators
{
    public interface IFunctionEvaluator
    {
        double Eval(IFunction<double, double> function, IOperationContext context);
    }
}
