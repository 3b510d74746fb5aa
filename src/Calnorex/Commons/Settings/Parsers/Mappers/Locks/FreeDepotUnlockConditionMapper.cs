/*
 * Builds a FreeDepotUnlockCondition from its XML payload. The operator text is resolved to an
 * integer relational operator through a mapper obtained from MapperFactory, then paired with the
 * unchanged quantity.
 */
using System.Xml.Serialization;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class FreeDepotUnlockConditionMapper : UnlockConditionMapper<FreeDepotUnlockConditionDto>
	{
		protected override IUnlockCondition Map(FreeDepotUnlockConditionDto dto)
		{
			RelationalOperatorMapper<int> operatorMapper = MapperFactory.Get<RelationalOperatorMapper<int>>();
			IRelationalOperator<int> opertor = operatorMapper.Map(dto.Operator);

			return new FreeDepotUnlockCondition(dto.Quantity, opertor);
		}
	}
}
