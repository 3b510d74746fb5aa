/*
 * Builds a counter unlock condition from its DTO. The Codes CSV string becomes an int array of
 * resource ids, and the Operator text goes through the shared int relational-operator mapper. The
 * DTO's Function field picks which of two constructors is used.
 */
using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Settings.Parsers.Mappers.Functions;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class CounterUnlockConditionMapper : UnlockConditionMapper<CounterUnlockConditionDto>
	{
		protected override IUnlockCondition Map (CounterUnlockConditionDto dto)
		{
			int[] resourcesId = CsvHelper.GetIntegers (dto.Codes);
			var mapperOp = MapperFactory.Get<RelationalOperatorMapper<int>> ();
			IRelationalOperator<int> op = mapperOp.Map (dto.Operator);

			// With a Function present, the mapped function is passed in place of dto.Quantity, and
			// Quantity is not read at all. Without one, the fixed Quantity goes to the other
			// constructor.
			if (dto.Function != null) {
				var counterFunctionMapper = MapperFactory.Get<FunctionMapper> ();
				IFunction<double, double> counterFunction = counterFunctionMapper.Map (dto.Function);

				return new CounterUnlockCondition (resourcesId, counterFunction, op);
			}

			return new CounterUnlockCondition (resourcesId, dto.Quantity, op);
		}
	}
}
