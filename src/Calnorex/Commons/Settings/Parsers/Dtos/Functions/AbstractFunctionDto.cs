/*
 * Base for the function DTOs. Every subclass inherits the "var" attribute, read as a string into
 * Var.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public abstract class AbstractFunctionDto
		{
			protected  AbstractFunctionDto ()
			{
			}
			
			[XmlAttribute(AttributeName="var", Type=typeof(string))]
			public string Var {
				get;
				set;
			}
		}
}
