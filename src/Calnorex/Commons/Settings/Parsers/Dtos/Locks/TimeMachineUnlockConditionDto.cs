/*
 * Maps a timeMachineState lock condition to an integer code and an isAwake flag. These default to
 * 0 and false when their attributes are absent.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class TimeMachineUnlockConditionDto : IUnlockConditionDto
	{
        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "isAwake", Type = typeof(bool))]
        public bool IsAwake { get; set; }
	}
}
