/*
 * Function given by the "expr" attribute of an "rpn" element, stored unparsed in Expression.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public class PostfixDto : AbstractFunctionDto
		{
			public PostfixDto ()
			{
			}
			
			[XmlAttribute(AttributeName="expr", Type=typeof(string))]
			public string Expression {
				get;
				set;
			}
		}
}
