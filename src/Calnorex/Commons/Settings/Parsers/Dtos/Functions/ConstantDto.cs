/*
 * Function holding one double "value" attribute alongside the inherited "var" name.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public class ConstantDto : AbstractFunctionDto
	{
		public ConstantDto ()
		{
		}
		
		[XmlAttribute(AttributeName="value", Type=typeof(double))]
		public double Value {
			get;
			set;
		}
	}
}
