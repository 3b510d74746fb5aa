/*
 * Builds a depot capacity unlock condition from its DTO. Scope and Quantification are looked up by
 * name, and item codes come from a CSV string of ints. Tags become a lower-cased string set. The
 * optional function is attached after construction, so the constructor always receives Quantity
 * and the operator first.
 */
using System.Collections.Generic;

using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Settings.Parsers.Mappers.Functions;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class DepotCapacityUnlockConditionMapper : UnlockConditionMapper<DepotCapacityUnlockConditionDto>
	{
		protected override IUnlockCondition Map (DepotCapacityUnlockConditionDto dto)
		{
			ItemScope scope = ItemScope.GetByName (dto.Scope);
			IList<int> itemCodes = CsvHelper.GetIntegers (dto.ItemCodes);
			// Tags are lower-cased into a set, so repeated tags or tags differing only in case
			// collapse into one entry.
			var tags = CsvHelper.GetLowerStringsSet (dto.Tags);
			
			Quantification quantification = Quantification.GetByName (dto.Quantification);
			// CapacityType is lower-cased here without a null check. A DTO missing it throws a
			// NullReferenceException before the condition is built.
			string capacityType = dto.CapacityType.ToLower ();
			
			var mapperOp = MapperFactory.Get<RelationalOperatorMapper<int>> ();
			IRelationalOperator<int> op = mapperOp.Map (dto.Operator);
			var cond = new DepotCapacityUnlockCondition (scope, 
			                                             dto.GridCode,
			                                             itemCodes, 
			                                             tags, 
			                                             quantification, 
			                                             capacityType, 
			                                             dto.ContentCode, 
			                                             dto.Quantity, 
			                                             op);

			// The function is optional and assigned through the Function property rather than the
			// constructor. Quantity and the operator are still stored even when a function is set.
			if (dto.Function != null) {
				var functionMapper = MapperFactory.Get<FunctionMapper> ();
				IFunction<double, double> function = functionMapper.Map (dto.Function);

				cond.Function = function;
			}

			return cond;
		}
	}
}
