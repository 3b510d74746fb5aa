/*
 * Each Read pulls tokens from an XmlTokenizer until it can return one entity, and callers keep
 * calling it until it returns EOF. Between calls the reader keeps three pieces of state: the stack
 * of open element names, an end element waiting to be returned, and whether a root has been seen.
 * ReadElement pushes and ReadEndElement pops, so the stack always holds the path from the root to
 * the current element.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.Xml
{
	/// <summary>
	/// Reads the tokens of one document as entities and checks that it is well formed: one root
	/// element, every element closed by an end tag of the same name, attributes given once as
	/// name="value", no text outside the root. Any fault raises an XmlParseException with the
	/// line and column. An empty element ("&lt;a/&gt;") gives an Element followed by its
	/// EndElement; text made only of white space is skipped.
	/// </summary>
	public class XmlEntityReader
	{
		private readonly XmlTokenizer tokenizer;
		private readonly Stack<string> open = new Stack<string>();
		/// <summary>
		/// The EndElement of a self-closing element, returned by the next Read before any token is
		/// read.
		/// </summary>
		private XmlEntity pendingEnd;
		/// <summary>
		/// Set once the first start tag closes; after that, an empty stack means a new element
		/// would be a second root.
		/// </summary>
		private bool rootRead;

		public XmlEntityReader(string text)
		{
			tokenizer = new XmlTokenizer(text);
		}

		public XmlEntity Read()
		{
			if (pendingEnd != null)
			{
				XmlEntity end = pendingEnd;
				pendingEnd = null;
				return end;
			}
			while (true)
			{
				XmlToken token = tokenizer.Next();
				switch (token.Type)
				{
					case XmlTokenType.OpenTag:
						return ReadElement(token);
					case XmlTokenType.OpenCloseTag:
						return ReadEndElement(token);
					case XmlTokenType.OpenComment:
						SkipComment();
						break;
					case XmlTokenType.Text:
						// White-space text is dropped before the root check, so blank lines around
						// the root pass.
						if (token.Value.Trim().Length == 0)
						{
							break;
						}
						if (open.Count == 0)
						{
							throw Fail(token, "text outside the root element");
						}
						// Text that is kept is returned untrimmed.
						return new XmlEntity(XmlEntityType.Text, null, token.Value, null, token.Line, token.Column);
					case XmlTokenType.EOF:
						if (open.Count > 0)
						{
							throw Fail(token, "end of file before </" + open.Peek() + ">");
						}
						if (!rootRead)
						{
							throw Fail(token, "no root element");
						}
						return new XmlEntity(XmlEntityType.EOF, null, null, null, token.Line, token.Column);
					default:
						throw Fail(token, "unexpected " + token);
				}
			}
		}

		private XmlEntity ReadElement(XmlToken start)
		{
			if (open.Count == 0 && rootRead)
			{
				throw Fail(start, "a second root element");
			}
			// Prefixes are dropped here and in end tags, so elements match by local name: <x:item>
			// is closed by </item>.
			string name = LocalName(Expect(XmlTokenType.Identifier, "an element name").Value);
			var attributes = new List<XmlAttribute>();
			var names = new HashSet<string>();
			while (true)
			{
				XmlToken token = tokenizer.Next();
				if (token.Type == XmlTokenType.CloseTag || token.Type == XmlTokenType.CloseEntity)
				{
					rootRead = true;
					var element = new XmlEntity(XmlEntityType.Element, name, null, attributes, start.Line, start.Column);
					if (token.Type == XmlTokenType.CloseEntity)
					{
						// A self-closing element is never pushed, so it needs no end tag on the
						// stack.
						pendingEnd = new XmlEntity(XmlEntityType.EndElement, name, null, null, token.Line, token.Column);
					}
					else
					{
						open.Push(name);
					}
					return element;
				}
				if (token.Type != XmlTokenType.Identifier)
				{
					throw Fail(token, "unexpected " + token + " in <" + name + ">");
				}
				Expect(XmlTokenType.Assign, "'=' after " + token.Value);
				string value = Expect(XmlTokenType.String, "a quoted value for " + token.Value).Value;
				// The check uses the full name with its prefix and runs before namespace
				// declarations are dropped, so a repeated xmlns also fails.
				if (!names.Add(token.Value))
				{
					throw Fail(token, "attribute " + token.Value + " given twice");
				}
				if (token.Value != "xmlns" && !token.Value.StartsWith("xmlns:"))
				{
					// Only the local name is kept, so a:id and b:id both become id here.
					attributes.Add(new XmlAttribute(LocalName(token.Value), value));
				}
			}
		}

		private XmlEntity ReadEndElement(XmlToken start)
		{
			string name = LocalName(Expect(XmlTokenType.Identifier, "an element name").Value);
			Expect(XmlTokenType.CloseTag, "'>'");
			if (open.Count == 0 || open.Peek() != name)
			{
				throw Fail(start, "</" + name + "> does not close " + (open.Count == 0 ? "any element" : "<" + open.Peek() + ">"));
			}
			open.Pop();
			return new XmlEntity(XmlEntityType.EndElement, name, null, null, start.Line, start.Column);
		}

		private void SkipComment()
		{
			XmlToken token = tokenizer.Next();
			// A comment body is at most one Text token; anything else before the close fails.
			if (token.Type == XmlTokenType.Text)
			{
				token = tokenizer.Next();
			}
			if (token.Type != XmlTokenType.CloseComment)
			{
				throw Fail(token, "unexpected " + token + " in a comment");
			}
		}

		private XmlToken Expect(XmlTokenType type, string what)
		{
			XmlToken token = tokenizer.Next();
			if (token.Type != type)
			{
				throw Fail(token, "expected " + what + ", found " + token);
			}
			return token;
		}

		private static XmlParseException Fail(XmlToken token, string message)
		{
			// An Error token carries the tokenizer's own message, which takes the place of this
			// one.
			return new XmlParseException(token.Line, token.Column, token.Type == XmlTokenType.Error ? token.Value : message);
		}

		private static string LocalName(string name)
		{
			int colon = name.IndexOf(':');
			return colon < 0 ? name : name.Substring(colon + 1);
		}
	}
}
