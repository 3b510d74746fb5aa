/*
 * Maps a state lock condition, adding an integer state id and an operator string to
 * ItemUnlockConditionDto.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Matchers.Operators;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class StateUnlockConditionDto : ItemUnlockConditionDto
	{
	    public StateUnlockConditionDto()
	    {
	        // Operator holds the text of OperatorType.Lt when the element gives no operator
	        // attribute.
	        Operator = OperatorType.Lt.ToString();
	    }
	    
		[XmlAttribute(AttributeName = "state", Type = typeof(int))]
		public int StateId { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }
	}
}
