#region

using Calnorex.Commons.Utils.Collections;

#endregion

namespace Calnorex.Commons.Functions.Steps
{
    /// <summary>
    /// A value for each step of x (function "step"): the value of the greatest step start not
    /// above x; 0 below the first step.
    /// </summary>
    public class StepFunction : AbstractFunction
    {
        private readonly RangeDictionary<double, double> values = new RangeDictionary<double, double>(true);

        public StepFunction(string var) : base(var)
        {
        }

        public void AddStep(double from, double value)
        {
            values.Add(from, value);
        }

        /// <summary>
        /// The values of the steps, by the start of each.
        /// </summary>
        public RangeDictionary<double, double> GetValues()
        {
            return values;
        }

        public override double Eval(double x)
        {
            return values.Get(x);
        }
    }
}
