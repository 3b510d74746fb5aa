/*
 * Maps a stateCounter lock condition on top of ItemUnlockConditionDto. It holds a counter name, a
 * quantity, an operator string, and an optional function element from the function namespace.
 */
using System;
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Matchers.Operators;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class StateCounterUnlockConditionDto : ItemUnlockConditionDto
    {
        /// <summary>
        /// These defaults hold unless the attributes are given. A bare stateCounter element
        /// therefore carries quantity 1 and the text of OperatorType.Lt as its operator.
        /// </summary>
        public StateCounterUnlockConditionDto()
        {
            Quantity = 1;
            Operator = OperatorType.Lt.ToString();
        }

        [XmlAttribute(AttributeName = "counter", Type = typeof(string))]
        public string Counter { get; set; }

        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

        [XmlElement(ElementName = "function", Namespace = Namespaces.Function)]
        public FunctionDto Function { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }
    }
}
