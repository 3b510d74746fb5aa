/*
 * Pairs a string of codes with an integer maximum, read from the attributes of a depot's
 * "restriction" element.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Depots
{
	public class DepotConstraintDto {

		public DepotConstraintDto() 
		{
		}
		
		[XmlAttribute (AttributeName="codes", Type=typeof(string))]
		public string Codes {
			get;
			set;
		}

		[XmlAttribute (AttributeName="max", Type=typeof(int))]
		public int MaxQuantity {
			get;
			set;
		}
	}
}
