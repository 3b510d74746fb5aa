/*
 * A reward with an integer weight or chance, read from the value attribute, used as one event
 * inside a probability trade value.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class ProbabilityEventDto : RewardDto
    {
        [XmlAttribute(AttributeName = "value", Type = typeof (int))]
        public int ProbabilityValue { get; set; }
    }
}
