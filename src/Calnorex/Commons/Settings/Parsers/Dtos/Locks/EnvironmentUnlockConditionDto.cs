/*
 * Unlock condition on the running environment, given as three plain strings: platform, profile and
 * market. None of them is parsed or checked here, and any left unset stays null.
 */
using Calnorex.Commons.Xml.Attributes;

#pragma warning disable 0649

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class EnvironmentUnlockConditionDto : IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "platform", Type = typeof(string))]
        public string Platform { get; set; }

        [XmlAttribute(AttributeName = "profile", Type = typeof(string))]
        public string Profile { get; set; }

        [XmlAttribute(AttributeName = "market", Type = typeof(string))]
        public string Market { get; set; }
    }
}
