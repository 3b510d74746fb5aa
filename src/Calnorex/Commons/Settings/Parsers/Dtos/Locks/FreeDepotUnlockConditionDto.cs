/*
 * XML payload for a free-depot unlock condition, read from its quantity and operator attributes.
 * The constructor presets Lt, so a missing operator attribute keeps that default.
 */
using System.Xml.Serialization;

using Calnorex.Commons.Matchers.Operators;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class FreeDepotUnlockConditionDto : IUnlockConditionDto
	{
		[XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
		public int Quantity { get; set; }
		[XmlAttribute(AttributeName = "operator", Type = typeof(string))]
		public string Operator { get; set; }
		
		public FreeDepotUnlockConditionDto()
		{
			Operator = OperatorType.Lt.ToString();
		}
	}
}
