/*
 * Tests a counter against a fixed value in one frame and stores the outcome in the result
 * parameter. The operator name is turned into a relational operator by the
 * RelationalOperatorMapper<int> from MapperFactory, with the counter's current value as the left
 * operand. Example: with the counter at 3, value 5 and an operator that maps to less-than, the
 * test is 3 < 5.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Facades.Counters;

namespace Calnorex.Game.Tasks.Counters
{
    public class CompareCounterSubTask : AbstractSubTask
    {
        public CompareCounterSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return true;
        }

        public override System.Collections.IEnumerator Update()
        {
            var counterCode = GetParameterValue<int>("counter");
            var value = GetParameterValue<int>("value");
            var operatorName = GetParameterValue<string>("operator");

            var counterFacade = Context.Instance.GetObject<CounterFacade>("counterFacade");
            var counterValue = counterFacade.GetValue(counterCode);
            var operatorMapper = MapperFactory.Get<RelationalOperatorMapper<int>>();
            var relationalOperator = operatorMapper.Map(operatorName);
            var result = relationalOperator.Operate(counterValue, value);

            this.SetParameterValue("result", result);

            yield return null;
        }
    }
}
