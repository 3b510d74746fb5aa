/*
 * Turns task script text into TaskToken values that a caller pulls one at a time with GetNext
 * until an EOF token comes back. Tokens are identifiers, numbers, quoted strings and
 * single-character punctuation, and whitespace and both comment styles are skipped. Input sits in
 * a stack of TaskBuffer objects, and each buffer keeps its own line and column counters, which
 * every scanning method advances.
 */
using System;
using System.Collections.Generic;

/*
 *  The tokenizer takes a string of characters and
 * turns them into an array of tokens that can
 * be understood and interpreted by the parser.
 */
namespace Commons.Tasks.Parse
{
	public class TaskTokenizer 
	{	
		private bool wasCloseTag;

		private const char LineEnding = '\n';
		private const char Return = '\r';
		private const char Tab = '\t';
		private const char Space = ' ';
		private const char EOF = (char)0;
		private const char Quote = '\"';
	
		/// <summary>
		/// These give the position and file where the latest token began, recorded after whitespace
		/// is skipped.
		/// </summary>
		public int LastTokenLine { get; private set; }
		public int LastTokenCol { get; private set; }
		public string LastTokenFileName { get; private set; }
	
		public TaskToken LastToken { get; private set; }
		
		private Stack<TaskBuffer> Buffers = new Stack<TaskBuffer>();
		
		/* Buffer being processed at the moment */
		private TaskBuffer Buffer;
		
		private const int TabSize = 4;

		/// <summary>
		/// A (char)0 character follows the text, and the string and comment loops stop when they
		/// reach it.
		/// </summary>
		public TaskTokenizer(string text, string filename)
		{
			/* Creating buffer */
			Append(text + EOF + "END_OF_FILE", filename);
		}
		
		private char GetChar()
		{
            return Buffer.GetChar();
		}
		
		/// <summary>
		/// Once the cursor runs past the current buffer, that buffer is popped and reading resumes
		/// in the one below. After the last buffer is popped, Buffer still refers to it, so the
		/// method returns true.
		/// </summary>
		private bool NextChar()
		{
			Buffer.cursor++;
			
			if (Buffer.EOF())
			{
				Buffers.Pop();
				
				if(Buffers.Count > 0)
				{
					Buffer = Buffers.Peek();
				}
			}

			return Buffer.EOF();
		}

		/// <summary>
		/// The pushed buffer becomes current at once, so its text is read to the end before the
		/// rest of the previously active buffer.
		/// </summary>
		public void Append(string buffer, string fileName)
		{
			Buffers.Push(new TaskBuffer(buffer, fileName));
			Buffer = Buffers.Peek();
		}
				
		/// <summary>
		/// Checks run in a fixed order: a letter starts an identifier, a digit or sign starts a
		/// number, a quote starts a string, and anything else goes to GetOperator. Comment openers
		/// are skipped, and the method calls itself to get the token that follows.
		/// </summary>
		public TaskToken GetNext(){
			SkipDummyChars();
            
			LastTokenCol = Buffer.colNumber;
			LastTokenLine = Buffer.lineNumber;
			LastTokenFileName = Buffer.FileName;
			
			if (IsEOF())
			{
				LastToken = new TaskToken(TaskTokenType.EOF);
				return LastToken;
			}

			if (IsAlpha())
            {
                LastToken = GetIdentifier();
				return LastToken;
			}

			if (IsDigit())
            {
                LastToken = GetNumber();
				return LastToken;
			} 
			
			if(IsString())
			{
				LastToken = GetString();
				return LastToken;
			}

			TaskToken token = GetOperator();

			if(token == TaskToken.OpenComment)
			{
				SkipComment();
				LastToken = GetNext();
				return LastToken;
			}
			
			if(token == TaskToken.OpenOneLineComment)
			{
				SkipOneLineComment();
				LastToken = GetNext();
				return LastToken;
			}

			LastToken = token;
			return LastToken;
		}

		private bool IsAlpha()
		{
			return IsAlpha(GetChar());
		}
		
		private bool IsAlpha(char ch)
		{
			return (
				(ch >= 'a' && ch <= 'z') || 
				(ch >= 'A' && ch <= 'Z')
				);
		}

		private bool IsDigit()
		{
			return IsDigit(GetChar());
		}

		/// <summary>
		/// Counting '+' and '-' as digits lets a sign start a number. For example, "-x" gives the
		/// number "-" and then the identifier "x".
		/// </summary>
		private bool IsDigit(char ch)
		{
			return (
				(ch >= '0' && ch <= '9') ||
				(ch == '+') || (ch == '-')
				);
		}

		private bool IsEOF()
		{
			return Buffer.EOF();
		}
		
		private bool IsString()
		{
			return GetChar() == Quote;
		}

		private TaskToken GetIdentifier()
		{
			int start = Buffer.cursor;

			NextChar();

			while (true)
			{
				char ch = GetChar();
				
                // An identifier continues through letters, digits, dots, underscores and hyphens,
                // so "a.b-c1" is a single token.
                if (IsAlpha(ch) || Char.IsDigit(ch) || (ch == '.') || (ch == '_') || (ch == '-'))
					NextChar();
				else
					break;
			}

			int length = Buffer.cursor - start;

			Buffer.colNumber += length;

			return new TaskToken(TaskTokenType.Identifier, Buffer.Buffer.Substring(start, length));		
		}
		
		private TaskToken GetNumber()
		{
			int start = Buffer.cursor;
			bool dot = false;

			NextChar();

			while (true)
			{
				char ch = GetChar();
				
				// Only the first dot is accepted. "1.2.3" gives "1.2", and the second dot then
				// reaches GetOperator and comes back as an Error token.
				if(Char.IsDigit(ch))
					NextChar();
				else if(ch == '.' && !dot)
				{
					dot = true;
					NextChar();
				}
				else
					break;
			}

			int length = Buffer.cursor - start;

			Buffer.colNumber += length;

			return new TaskToken(TaskTokenType.Number, Buffer.Buffer.Substring(start, length));		
		}

		/// <summary>
		/// A character matching no case, or a lone '/' or '*' that doesn't complete a comment
		/// marker, gives TaskToken.Error. The column moves by however many characters were
		/// consumed.
		/// </summary>
		private TaskToken GetOperator()
		{
			int start = Buffer.cursor;
			TaskToken token = TaskToken.Error;

			if (GetChar() == '{')
			{
				NextChar();
				token = TaskToken.OpenBrace;
			}
			else if (GetChar() == '}')
			{
				NextChar();
				token = TaskToken.CloseBrace;
			}
			else if (GetChar() == '(')
			{
				NextChar();
				token = TaskToken.OpenParentheses;
			}
			else if (GetChar() == ')')
			{
				NextChar();
				token = TaskToken.CloseParentheses;
			}
			else if (GetChar() == ';')
			{
				NextChar();
				token = TaskToken.Semicolon;
			}
			else if (GetChar() == ':')
			{
				NextChar();
				token = TaskToken.Colon;
			}
			else if (GetChar() == '=')
			{
				NextChar();
				token = TaskToken.Assign;
			}
			else if (GetChar() == ',')
			{
				NextChar();
				token = TaskToken.Comma;
			}
			else if(GetChar() == '/')
			{
				NextChar();
				
				if(GetChar() == '*')
				{
					NextChar();
					token = TaskToken.OpenComment;
				}
				else if(GetChar() == '/')
				{
					NextChar();
					token = TaskToken.OpenOneLineComment;
				}
			}
			else if(GetChar() == '*')
			{
				NextChar();
				
				if(GetChar() == '/')
				{
					NextChar();
					token = TaskToken.CloseComment;
				}
			}

			Buffer.colNumber += Buffer.cursor - start;

			return token;
		}
		
		private TaskToken GetString()
		{
			NextChar();
			int start = Buffer.cursor;
			
			while(GetChar() != Quote && GetChar() != EOF)
			{
				NextChar();
			}
			
			if(IsEOF())
			{
				return new TaskToken(TaskTokenType.EOF);
			}
			
			NextChar();
						
			int length = Buffer.cursor - start;
			Buffer.colNumber += length;
			
			// The length includes the closing quote, which is dropped here. For the quoted text
			// ab, start is at 'a', length is 3 and the value is "ab".
			return new TaskToken(TaskTokenType.String, Buffer.Buffer.Substring(start, length - 1));
		}

		private void SkipComment()
		{
			while(GetChar() != EOF)
			{
				if(GetChar() == LineEnding)
				{
					Buffer.colNumber = 1;
					Buffer.lineNumber++;
				}
				
				if(GetChar() == '*')
				{
					NextChar();
					Buffer.colNumber++;
					
					if(GetChar() == '/')
					{
						NextChar();
						Buffer.colNumber++;
						break;
					}
				}
				else
				{
					NextChar();
					Buffer.colNumber++;
				}
			}
		}

		private void SkipOneLineComment()
		{
			while(GetChar() != EOF)
			{
				if(GetChar() == LineEnding)
				{
					NextChar();
					break;
				}
				NextChar();
			}
			
			// The loop consumed the newline, so the position moves to the start of the next line
			// here.
			Buffer.colNumber = 1;
			Buffer.lineNumber++;
		}

		/* Returns XML text */
		private TaskToken GetText()
		{
			int start = Buffer.cursor;
			while(true)
			{
				char c = GetChar();

				if (c == LineEnding)
				{
					Buffer.lineNumber++; 
					Buffer.colNumber = 1;
				}
				else if(c == Tab)
				{
					Buffer.colNumber += TabSize;
				}
				else if(c == EOF || c == '<')
					break;
				else if(c != '<')
				{
					if(c != '<') Buffer.colNumber++;
				}

				NextChar();
			}
			
			return new TaskToken(TaskTokenType.Text, Buffer.Buffer.Substring(start, Buffer.cursor-start));
		}
	
		/// <summary>
		/// Spaces, carriage returns, tabs (4 columns each) and newlines are skipped. A newline
		/// resets the column to 1.
		/// </summary>
		private void SkipDummyChars ()
		{
			while(true)
			{
                char ch = GetChar();
				
				if (ch == LineEnding)
				{
					Buffer.lineNumber++; 
					Buffer.colNumber = 1;
				}
				else if (ch == Tab)
					Buffer.colNumber += TabSize;
				else if (ch == Space || ch == Return)
					Buffer.colNumber++;
				else 
					break;
				
				NextChar();
			}
		}
	}
	
}
