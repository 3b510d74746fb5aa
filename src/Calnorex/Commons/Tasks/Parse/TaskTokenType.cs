/*
 * Kinds of token for parsing task text, with EOF marking the end and Error marking an unrecognized
 * token.
 */
namespace Calnorex.Commons.Tasks.Parse
{
	public enum TaskTokenType
	{
		OpenBrace,
		CloseBrace,
		OpenParentheses,
		CloseParentheses,

		Semicolon,
		Colon,
		Comma,
		Assign,

		OpenOneLineComment,
		OpenComment,
		CloseComment,

		String,
		Identifier,
		Text,
		
		EOF,
		Error,
		Number
	}
}
