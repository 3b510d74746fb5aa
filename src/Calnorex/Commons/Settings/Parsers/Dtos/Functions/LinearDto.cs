/*
 * Linear function read from the double attributes "m" and "b" plus the inherited "var" name.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public class LinearDto : AbstractFunctionDto
		{
			public LinearDto ()
			{
			}
			
			[XmlAttribute(AttributeName="m", Type=typeof(double))]
			public double M {
				get;
				set;
			}
			
			[XmlAttribute(AttributeName="b", Type=typeof(double))]
			public double B {
				get;
				set;
			}
		}
}
