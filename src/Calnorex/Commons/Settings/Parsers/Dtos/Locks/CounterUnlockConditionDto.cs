/*
 * Unlock condition that compares a quantity for a set of codes through an operator string, with an
 * optional function element.
 */
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class CounterUnlockConditionDto : IUnlockConditionDto
    {
        /// <summary>
        /// Sets the operator to the string form of OperatorType.Lt, which stays unless an operator
        /// value replaces it. Quantity stays 0 unless it is set.
        /// </summary>
        public CounterUnlockConditionDto()
        {
            Operator = System.Convert.ToString(OperatorType.Lt);
        }

        /// <summary>
        /// Codes is one string; this class does not split it.
        /// </summary>
        [XmlAttribute(AttributeName = "codes", Type = typeof(string))]
        public string Codes { get; set; }

        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }

        [XmlElement(ElementName = "function", Namespace = "http://www.game-studio.example/schema/game/function")]
        public FunctionDto Function { get; set; }
    }
}
