/*
 * Turns an XML string into a stream of tokens, one per Next call, and records the line and column
 * where each token starts. Next dispatches on two mode flags. NextInContent reads text, markup
 * openers and CDATA, and skips declarations. An opener switches to NextInTag or NextInComment,
 * which read until their closing token switches back. Decoded and DecodeEntity turn entity
 * references in text and attribute values into characters. Advance is the only way the position
 * moves, so line and column stay in step with pos. An Error token sets a latch, and every later
 * call returns EOF.
 */
using System;
using System.Globalization;
using System.Text;

namespace Calnorex.Commons.Xml
{
	/// <summary>
	/// Splits XML text into tokens. Outside a tag it gives Text, OpenTag ("&lt;"), OpenCloseTag
	/// ("&lt;/") and OpenComment ("&lt;!--", then the comment as Text and CloseComment); inside a
	/// tag it gives Identifier, Assign, String, CloseTag ("&gt;") and CloseEntity ("/&gt;").
	/// The declaration ("&lt;?...?&gt;") and a DOCTYPE are skipped; CDATA comes as Text.
	/// Input that cannot be tokenised gives an Error token, after which only EOF follows.
	/// </summary>
	public class XmlTokenizer
	{
		private readonly string text;
		/// <summary>
		/// Index of the next unread character; line and column are the 1-based position of that
		/// same character.
		/// </summary>
		private int pos;
		private int line = 1;
		private int column = 1;
		/// <summary>
		/// Set by OpenTag or OpenCloseTag and cleared by CloseTag or CloseEntity; while set, Next
		/// reads with NextInTag.
		/// </summary>
		private bool inTag;
		private bool inComment;
		/// <summary>
		/// Latched by the first Error token; from then on Next returns EOF without reading further.
		/// </summary>
		private bool failed;

		public XmlTokenizer(string text)
		{
			// A null input is read as empty, so the first token is EOF.
			this.text = text ?? string.Empty;
		}

		public XmlToken Next()
		{
			if (failed)
			{
				return new XmlToken(XmlTokenType.EOF, null, line, column);
			}
			XmlToken token = inComment ? NextInComment() : inTag ? NextInTag() : NextInContent();
			failed = token.Type == XmlTokenType.Error;
			return token;
		}

		#region Content

		private XmlToken NextInContent()
		{
			// The loop repeats only after skipping a declaration or DOCTYPE; every other branch
			// returns a token.
			while (true)
			{
				int startLine = line, startColumn = column;
				if (pos >= text.Length)
				{
					return new XmlToken(XmlTokenType.EOF, null, line, column);
				}
				// Checked before the generic "<!" case, which would otherwise skip a comment up to
				// its first '>'.
				if (At("<!--"))
				{
					Advance(4);
					inComment = true;
					return new XmlToken(XmlTokenType.OpenComment, null, startLine, startColumn);
				}
				if (At("<![CDATA["))
				{
					// The search starts after the nine characters of the opener, and the data is
					// returned raw with no entity decoding, so "<![CDATA[a&b]]>" gives Text "a&b".
					int end = text.IndexOf("]]>", pos + 9, StringComparison.Ordinal);
					if (end < 0)
					{
						return Error("CDATA section not closed");
					}
					string data = text.Substring(pos + 9, end - pos - 9);
					Advance(end + 3 - pos);
					return new XmlToken(XmlTokenType.Text, data, startLine, startColumn);
				}
				if (At("<?") || At("<!"))
				{
					// The declaration and a DOCTYPE carry nothing the reader uses.
					int end = At("<?") ? text.IndexOf("?>", pos, StringComparison.Ordinal) : text.IndexOf('>', pos);
					if (end < 0)
					{
						return Error("declaration not closed");
					}
					// pos has not moved yet, so At("<?") still sees the opener and picks the right
					// terminator length.
					Advance(end + (At("<?") ? 2 : 1) - pos);
					continue;
				}
				if (At("</"))
				{
					Advance(2);
					inTag = true;
					return new XmlToken(XmlTokenType.OpenCloseTag, null, startLine, startColumn);
				}
				if (At("<"))
				{
					Advance(1);
					inTag = true;
					return new XmlToken(XmlTokenType.OpenTag, null, startLine, startColumn);
				}
				// Text runs up to the next '<' or to the end of input, and may be only whitespace;
				// quote 0 means there is no quote to skip.
				int next = text.IndexOf('<', pos);
				if (next < 0)
				{
					next = text.Length;
				}
				return Decoded(XmlTokenType.Text, next - pos, 0, startLine, startColumn);
			}
		}

		private XmlToken NextInComment()
		{
			int startLine = line, startColumn = column;
			// An empty comment "<!---->" gives OpenComment and then CloseComment, with no Text
			// between them.
			if (At("-->"))
			{
				Advance(3);
				inComment = false;
				return new XmlToken(XmlTokenType.CloseComment, null, startLine, startColumn);
			}
			int end = text.IndexOf("-->", pos, StringComparison.Ordinal);
			if (end < 0)
			{
				return Error("comment not closed");
			}
			// The comment text is returned as is, and pos is left on "-->" so the next call gives
			// CloseComment.
			string comment = text.Substring(pos, end - pos);
			Advance(end - pos);
			return new XmlToken(XmlTokenType.Text, comment, startLine, startColumn);
		}

		#endregion

		#region Tag

		private XmlToken NextInTag()
		{
			// Whitespace between tag tokens is dropped, and the token start is taken after it.
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
			{
				Advance(1);
			}
			int startLine = line, startColumn = column;
			if (pos >= text.Length)
			{
				return Error("end of file inside a tag");
			}
			char c = text[pos];
			if (c == '>')
			{
				Advance(1);
				inTag = false;
				return new XmlToken(XmlTokenType.CloseTag, null, startLine, startColumn);
			}
			// A '/' not followed by '>' is not a name character, so it falls through to the
			// unexpected-character error.
			if (At("/>"))
			{
				Advance(2);
				inTag = false;
				return new XmlToken(XmlTokenType.CloseEntity, null, startLine, startColumn);
			}
			if (c == '=')
			{
				Advance(1);
				return new XmlToken(XmlTokenType.Assign, null, startLine, startColumn);
			}
			if (c == '"' || c == '\'')
			{
				// A value must close with the same quote it opened with, and a '<' before that
				// quote is an error, so value="a<b" gives Error. Nothing has been consumed, so the
				// error points at the opening quote.
				int end = text.IndexOf(c, pos + 1);
				int lt = text.IndexOf('<', pos + 1);
				if (end < 0 || (lt >= 0 && lt < end))
				{
					return Error("attribute value not closed");
				}
				return Decoded(XmlTokenType.String, end - pos - 1, 1, startLine, startColumn);
			}
			// A name may start with a letter, '_' or ':', but a digit, '-' or '.' may only follow,
			// so "1a" is rejected while "a1" is one Identifier.
			if (IsNameChar(c) && !char.IsDigit(c) && c != '-' && c != '.')
			{
				int start = pos;
				while (pos < text.Length && IsNameChar(text[pos]))
				{
					Advance(1);
				}
				return new XmlToken(XmlTokenType.Identifier, text.Substring(start, pos - start), startLine, startColumn);
			}
			return Error("unexpected character '" + c + "'");
		}

		private static bool IsNameChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.' || c == ':';
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Reads length characters after skipping quote characters (the opening quote of a
		/// String), decodes the entities and moves past the closing quote.
		/// </summary>
		private XmlToken Decoded(XmlTokenType type, int length, int quote, int startLine, int startColumn)
		{
			Advance(quote);
			string raw = text.Substring(pos, length);
			var result = new StringBuilder(raw.Length);
			for (int i = 0; i < raw.Length; i++)
			{
				if (raw[i] != '&')
				{
					result.Append(raw[i]);
					continue;
				}
				// Every '&' needs a later ';' in the same text; without one, or with an unknown
				// name, the token fails.
				int end = raw.IndexOf(';', i);
				string decoded = end < 0 ? null : DecodeEntity(raw.Substring(i + 1, end - i - 1));
				if (decoded == null)
				{
					// Moves pos onto the offending '&' so the Error token reports its line and
					// column.
					Advance(i);
					return Error("unknown entity");
				}
				result.Append(decoded);
				i = end;
			}
			// For a quoted "a&amp;b", length is 7 and the value is "a&b"; this moves pos one past
			// the closing quote.
			Advance(length + quote);
			return new XmlToken(type, result.ToString(), startLine, startColumn);
		}

		private static string DecodeEntity(string name)
		{
			switch (name)
			{
				case "lt": return "<";
				case "gt": return ">";
				case "amp": return "&";
				case "quot": return "\"";
				case "apos": return "'";
			}
			int code;
			// The "#x" hex form is tried first, and the decimal form accepts digits only; "&#65;"
			// and "&#x41;" both give "A".
			if (name.StartsWith("#x") && int.TryParse(name.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code)
				|| name.StartsWith("#") && int.TryParse(name.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out code))
			{
				return char.ConvertFromUtf32(code);
			}
			return null;
		}

		private bool At(string s)
		{
			// If fewer characters remain than s has, the comparison is unequal, so At is false
			// near the end of the text.
			return string.CompareOrdinal(text, pos, s, 0, s.Length) == 0;
		}

		private void Advance(int count)
		{
			// The loop stops at the end of the text, so a larger count is clamped. Only '\n'
			// starts a new line; '\r' and tabs each count as one column.
			for (int i = 0; i < count && pos < text.Length; i++, pos++)
			{
				if (text[pos] == '\n')
				{
					line++;
					column = 1;
				}
				else
				{
					column++;
				}
			}
		}

		private XmlToken Error(string message)
		{
			return new XmlToken(XmlTokenType.Error, message, line, column);
		}

		#endregion
	}
}
