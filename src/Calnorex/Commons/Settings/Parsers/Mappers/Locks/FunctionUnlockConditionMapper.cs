/*
 * Builds a function-based unlock condition. The Operator text is mapped as an int relational
 * operator, and the Function DTO is mapped to a double-to-double function.
 */
using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;
using Calnorex.Commons.Settings.Parsers.Mappers.Functions;


namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class FunctionUnlockConditionMapper : UnlockConditionMapper<FunctionUnlockConditionDto>
	{
		protected override IUnlockCondition Map (FunctionUnlockConditionDto dto)
		{
			var relOpMapper = MapperFactory.Get<RelationalOperatorMapper<int>> ();
			IRelationalOperator<int> op = relOpMapper.Map (dto.Operator);

			var counterFunctionMapper = MapperFactory.Get<FunctionMapper> ();
			IFunction<double, double> counterFunction = counterFunctionMapper.Map (dto.Function);

			// Unlike the counter mapper, there are no resource codes here. The function is always
			// mapped, and it is passed together with Quantity and the operator.
			return new FunctionUnlockCondition (dto.Quantity, counterFunction, op);
		}
	}
}
