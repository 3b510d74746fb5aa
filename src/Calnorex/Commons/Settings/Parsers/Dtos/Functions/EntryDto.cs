/*
 * One piecewise entry: a double "x" plus, through FunctionDto, a nested function element for that
 * entry.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public class EntryDto : FunctionDto
		{
			public EntryDto ()
			{
			}
			
			[XmlAttribute(AttributeName="x", Type=typeof(double))]
			public double X {
				get;
				set;
			}
		}
}
