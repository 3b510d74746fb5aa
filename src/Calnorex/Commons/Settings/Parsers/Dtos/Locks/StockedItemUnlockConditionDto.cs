/*
 * Maps a stockedItem lock condition to a string of item codes, an integer quantity and an operator
 * string.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Matchers.Operators;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class StockedItemUnlockConditionDto : IUnlockConditionDto
	{
        public StockedItemUnlockConditionDto()
        {
            // With no operator attribute, the operator is the text of OperatorType.Lt. Quantity
            // has no default and stays 0 when omitted.
            Operator = OperatorType.Lt.ToString();
        }
        
        [XmlAttribute(AttributeName = "codes", Type = typeof(string))]
        public string Codes { get; set; }

        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }
	}
}
