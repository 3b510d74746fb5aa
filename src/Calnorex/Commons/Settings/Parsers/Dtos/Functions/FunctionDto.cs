/*
 * Wraps one function definition, with one property per kind: constant, step, linear, polynomial,
 * piecewise and rpn. Each property maps a child element of the function namespace, so whichever
 * properties are filled show which kinds the XML held.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Functions
{
	public class FunctionDto
		{
			public FunctionDto ()
			{
			}
			
			
			[XmlElement(ElementName = "constant", Namespace="http://www.calnorex.com/schema/game/function")]
			public ConstantDto Constant {
				get;
				set;
			}
			
			[XmlElement(ElementName = "step", Namespace="http://www.calnorex.com/schema/game/function")]
			public StepDto Step {
				get;
				set;
			}
			
			[XmlElement(ElementName = "linear", Namespace="http://www.calnorex.com/schema/game/function")]
			public LinearDto Linear {
				get;
				set;
			}
			
			[XmlElement(ElementName = "polynomial", Namespace="http://www.calnorex.com/schema/game/function")]
			public PolynomialDto Polynomial {
				get;
				set;
			}
			
			[XmlElement(ElementName = "piecewise", Namespace="http://www.calnorex.com/schema/game/function")]
			public PiecewiseDto Piecewise {
				get;
				set;
			}
			
			/// <summary>
			/// The "rpn" element maps to the Postfix property and to PostfixDto.
			/// </summary>
			[XmlElement(ElementName = "rpn", Namespace="http://www.calnorex.com/schema/game/function")]
			public PostfixDto Postfix {
				get;
				set;
			}
		}
}
