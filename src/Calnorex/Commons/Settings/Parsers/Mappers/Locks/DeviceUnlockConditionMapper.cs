/*
 * Copies the DTO's system memory, graphics memory, maximum texture size, processor count and
 * processor frequency straight into a DeviceUnlockCondition. Nothing is checked, converted or
 * defaulted on the way.
 */
using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Settings.Parsers.Mappers.Functions;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class DeviceUnlockConditionMapper : UnlockConditionMapper<DeviceUnlockConditionDto>
	{
		protected override IUnlockCondition Map (DeviceUnlockConditionDto dto)
		{
			return new DeviceUnlockCondition(dto.SystemMemory, dto.GraphicsMemory, dto.MaxTextureSize, dto.ProcessorCount, dto.ProcessorFrequency);
		}
	}
}
