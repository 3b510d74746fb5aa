/*
 * Unlock condition that compares a quantity through an operator string, with a function element.
 * Unlike CounterUnlockConditionDto it has no constructor, so Operator starts as null rather than
 * Lt, and Quantity starts at 0.
 */
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class FunctionUnlockConditionDto : IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }

        [XmlElement(ElementName = "function", Namespace = "http://www.game-studio.example/schema/game/function")]
        public FunctionDto Function { get; set; }
    }
}
