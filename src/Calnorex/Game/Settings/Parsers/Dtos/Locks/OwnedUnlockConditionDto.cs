/*
 * An unlock condition that holds a codes string and a type string, both kept raw. Nothing here
 * splits the codes into separate values.
 */
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Locks
{
	public class OwnedUnlockConditionDto : IUnlockConditionDto
	{
		public OwnedUnlockConditionDto()
		{
		}

		[XmlAttribute(AttributeName="codes", Type=typeof(string))]
		public string Codes{ get; set; }

		/// <summary>
		/// Read from the type attribute, despite the ZoneType property name.
		/// </summary>
		[XmlAttribute(AttributeName="type", Type=typeof(string))]
		public string ZoneType{ get; set; }
	}
}
