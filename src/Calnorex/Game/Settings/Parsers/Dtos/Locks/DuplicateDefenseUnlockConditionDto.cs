/*
 * An unlock condition that carries no data, so only its class tells which condition applies.
 */
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Locks
{
	public class DuplicateDefenseUnlockConditionDto : IUnlockConditionDto
	{
		public DuplicateDefenseUnlockConditionDto()
		{
		}
	}
}
