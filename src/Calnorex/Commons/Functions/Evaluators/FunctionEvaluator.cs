#region

using System.Collections.Generic;
using Calnorex.Commons.Contexts;

#endregion

namespace Calnorex.Commons.Functions.Evaluators
{
    /// <summary>
    /// Evaluates a function at the value of its variable, which the first variable evaluator
    /// that knows it gives; 0 when none does.
    /// </summary>
    public class FunctionEvaluator : IFunctionEvaluator
    {
        public IList<IVariableEvaluator> Evaluators { get; set; }

        public double Eval(IFunction<double, double> function, IOperationContext context)
        {
            double x = 0;
            if (!string.IsNullOrEmpty(function.Var) && Evaluators != null)
            {
                foreach (IVariableEvaluator evaluator in Evaluators)
                {
                    double? value = evaluator.Eval(function.Var, context);
                    if (value.HasValue)
                    {
                        x = value.Value;
                        break;
                    }
                }
            }
            return function.Eval(x);
        }
    }
}
