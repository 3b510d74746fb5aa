/*
 * Unlock condition on a named flag, with a type and an expected value.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class FlagUnlockConditionDto : IUnlockConditionDto
    {
        /// <summary>
        /// Type defaults to USER_FLAG and keeps that value unless a type value replaces it.
        /// </summary>
        public FlagUnlockConditionDto()
        {
            Type = "USER_FLAG";
        }

        [XmlAttribute(AttributeName = "flag", Type = typeof(string))]
        public string Flag { get; set; }

        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string Type { get; set; }
        
        /// <summary>
        /// Enabled is read from the expected attribute, not from an enabled attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "expected", Type = typeof(bool))]
        public bool Enabled { get; set; }
    }
}
