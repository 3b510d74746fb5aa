using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	/// <summary>
	/// Condition on a time machine identified by code and whether it is awake.
	/// </summary>
	public class TimeMachineUnlockConditionDto : IUnlockConditionDto
	{
        /// <summary>
        /// The attribute is declared as long while the property holds an int.
        /// </summary>
        [XmlAttribute(AttributeName = "code", Type = typeof(long))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "isAwake", Type = typeof(bool))]
        public bool IsAwake { get; set; }
	}
}
