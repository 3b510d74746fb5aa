/*
 * Holds one integer read from the id attribute, stored as LockId, and nothing else.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class EarlyUnlockConditionDto : IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "id", Type = typeof(int))]
        public int LockId { get; set; }
    }
}
