/*
 * Step function whose "points" attribute is held as one raw string, with the inherited "var" name.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public class StepDto : AbstractFunctionDto
		{
			public StepDto ()
			{
			}
			
			[XmlAttribute(AttributeName="points", Type=typeof(string))]
			public string Points {
				get;
				set;
			}
		}
}
