/*
 * Unlock condition naming a goal by integer code together with a state string. The class keeps the
 * state as raw text without checking it.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class GoalUnlockConditionDto : IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int Code { get; set; }
        
        [XmlAttribute(AttributeName = "state", Type = typeof(string))]
        public string State { get; set; }
    }
}
