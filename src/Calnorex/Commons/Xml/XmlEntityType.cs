/*
 * Kinds of XML entity read: start element, end element, text, and end of input.
 */
namespace Calnorex.Commons.Xml
{
	public enum XmlEntityType
	{
		Element,
		EndElement,
		Text,
		EOF
	}

}
