/*
 * Describes a depot: its integer capacity, a string of allowed item codes, a transferable flag,
 * and any number of restriction constraints.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Depots
{
	public class DepotDto {

		public DepotDto() 
		{
			// The XML attribute is named "transferable" but maps to MustTransfer. It is true
			// unless the attribute says otherwise.
			MustTransfer = true;
		}
		
		[XmlAttribute (AttributeName="capacity", Type=typeof(int))]
		public int Capacity {
			get;
			set;
		}

		[XmlAttribute (AttributeName="allowedItemCodes", Type=typeof(string))]
		public string AllowedItemCodes {
			get;
			set;
		}

		[XmlAttribute (AttributeName="transferable", Type=typeof(bool))]
		public bool MustTransfer {
			get;
			set;
		}

		[XmlElement (ElementName="restriction")]
		public List<DepotConstraintDto> Constraints;
	}
}
