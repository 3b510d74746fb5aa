/*
 * Empty XML payload marking an empty-depot unlock condition; it carries no attributes.
 */
using System.Xml.Serialization;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class EmptyDepotUnlockConditionDto : IUnlockConditionDto
	{
	}
}
