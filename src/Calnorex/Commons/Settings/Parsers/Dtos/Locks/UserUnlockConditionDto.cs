/*
 * Maps a user lock condition to an optional user id, an optional vgnId and an operator string.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Matchers.Operators;


namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class UserUnlockConditionDto : IUnlockConditionDto
	{
	    public UserUnlockConditionDto()
	    {
	        // Operator defaults to OperatorType.Ge.Name when the attribute is missing. Both ids
	        // stay null unless given.
	        Operator = OperatorType.Ge.Name;
	    }
		[XmlAttribute(AttributeName = "id", Type = typeof(long?))]
		public long? UserId { get; set; }

		[XmlAttribute(AttributeName = "vgnId", Type = typeof(long?))]
		public long? VgnId { get; set; }
		
		[XmlAttribute(AttributeName = "operator", Type = typeof(string))]
		public string Operator { get; set; }
	}
}
