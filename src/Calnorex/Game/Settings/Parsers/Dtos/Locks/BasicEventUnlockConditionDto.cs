/*
 * An unlock condition described by event data. It has three strings, a type, a target id and the
 * target id's type, plus an optional flag read from targetIdSubstring.
 */
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;


namespace Calnorex.Game.Settings.Parsers.Dtos.Locks
{
	public class BasicEventUnlockConditionDto : IUnlockConditionDto
	{
		public BasicEventUnlockConditionDto()
		{
		}

		[XmlAttribute(AttributeName="type", Type=typeof(string))]
		public string Type{ get; set; }

		[XmlAttribute(AttributeName="targetId", Type=typeof(string))]
		public string TargetId{ get; set; }

		[XmlAttribute(AttributeName="targetIdType", Type=typeof(string))]
		public string TargetIdType{ get; set; }

		[XmlAttribute(AttributeName="targetIdSubstring", Type=typeof(bool))]
		public bool? TargetIdSubstring{ get; set; }
	}
}
