/*
 * Polynomial function whose "coefficients" attribute is kept here as one raw string.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public class PolynomialDto : AbstractFunctionDto
		{
			public PolynomialDto ()
			{
			}
			
			[XmlAttribute(AttributeName="coefficients", Type=typeof(string))]
			public string Coefficients {
				get;
				set;
			}
		}
}
