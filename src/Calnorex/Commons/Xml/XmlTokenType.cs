/*
 * Token kinds for XML parsing, with EOF for end of input and Error for a failed token.
 */
namespace Calnorex.Commons.Xml
{
	public enum XmlTokenType
	{
		OpenTag,
		OpenCloseTag,
		CloseTag,
		CloseEntity,

		OpenComment,
		CloseComment,

		String,
		Identifier,
		Assign,
		Text,
		
		EOF,
		Error
	}
}
