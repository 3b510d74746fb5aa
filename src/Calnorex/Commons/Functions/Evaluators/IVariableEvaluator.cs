/*
 * Evaluates a named variable in a context; the nullable double may carry no value.
 */
#region

using Calnorex.Commons.Contexts;

#endregion

namespace Calnorex.Commons.Functions.Evaluators
{
    public interface IVariableEvaluator
    {
        double? Eval(string variable, IOperationContext context);
    }
}
