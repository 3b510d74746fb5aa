/*
 * Piecewise function made of repeated "entry" elements. Each is an EntryDto carrying an x value
 * and its own nested function.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public class PiecewiseDto : AbstractFunctionDto
		{
			public PiecewiseDto ()
			{
			}
			
			[XmlElement(ElementName = "entry", Namespace="http://www.calnorex.com/schema/game/function")]
			public List<EntryDto> Entries;
		}
}
