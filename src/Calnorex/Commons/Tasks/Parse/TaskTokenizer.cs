/*
 * Splits task-script text into TaskTokens on demand, one per GetNext call, and records the line,
 * column and file name where each token starts. Source text is held in TaskBuffer objects on a
 * stack: the constructor pushes the main text and Append pushes an included file on top. NextChar
 * pops a buffer once its cursor runs past the end, so reading resumes in the buffer beneath at the
 * point where the include was read. GetNext skips whitespace and picks a token kind from the first
 * character; comments are skipped and GetNext calls itself again.
 */
using System;
using System.Collections.Generic;


namespace Calnorex.Commons.Tasks.Parse
{
    /// <summary>
    /// Holds one source text with its own cursor, line and column, so returning from an included
    /// file resumes the including file's position and counts. The tokenizer reads and updates the
    /// public fields directly.
    /// </summary>
    internal class TaskBuffer
    {
        public TaskBuffer(string buffer, string filename)
        {
            this.Buffer = buffer;
            this.FileName = filename;
            this.lineNumber = 1;
            this.colNumber = 1;
            this.cursor = 0;
        }

        public string Buffer { get; private set; }
        public string FileName { get; private set; }

        public char GetChar()
        {
            return this.Buffer[this.cursor];
        }

        /// <summary>
        /// A buffer ends at its length or at a '\0' character. GetChar indexes the string directly
        /// and would go out of range once cursor reaches Length, which is why NextChar leaves an
        /// ended buffer at once.
        /// </summary>
        public bool EOF()
        {          
            return  this.cursor >= this.Buffer.Length || this.GetChar() == '\0';
        }

        public int lineNumber;
        public int colNumber;
        public int cursor = 0;
    }

    public class TaskTokenizer
    {
        private static char LineEnding = '\n';
        private static char Return = '\r';
        private static char Tab = '\t';
        private static char Space = ' ';
        private static char EOF = '\0';
        private static char Quote = '\"';

        /// <summary>
        /// A tab always adds this many columns, wherever the tab stop falls.
        /// </summary>
        private const int TabSize = 4;

        private TaskBuffer Buffer;
        private Stack<TaskBuffer> Buffers = new Stack<TaskBuffer>();

        private bool wasCloseTag = false;

        public int LastTokenLine { get; private set; }
        public int LastTokenCol { get; private set; }
        public string LastTokenFileName { get; private set; }

        public TaskToken LastToken { get; private set; }

        /// <summary>
        /// The '\0' marks where the main text ends, and the characters after it keep the cursor
        /// inside the string when reading stops there. GetChar therefore keeps returning '\0', and
        /// every later GetNext yields EOF. Included texts are appended without this marker and end
        /// at their length instead.
        /// </summary>
        public TaskTokenizer(string text, string filename)
        {
            Append(text + '\0' + "END_OF_FILE", filename);
        }

        private char GetChar()
        {
            return Buffer.GetChar();
        }

        /// <summary>
        /// Advances one character; when that ends the current buffer, the buffer is popped and
        /// reading continues in the one below. The main buffer is also popped when its '\0' is
        /// reached, but with nothing below it stays current, still on the '\0'. Returns whether the
        /// buffer now current has ended.
        /// </summary>
        private bool NextChar()
        {
            Buffer.cursor++;
            if (Buffer.EOF())
            {                      
                Buffers.Pop();
                if (Buffers.Count > 0)
                {
                    Buffer = Buffers.Peek();
                }
            }
            return Buffer.EOF();
        }

        /// <summary>
        /// An empty text is not pushed, because reading cursor 0 of an empty buffer would go out of
        /// range.
        /// </summary>
        public void Append(string buffer, string fileName)
        {
            if (buffer.Length == 0)
            {
                return;
            }
            Buffers.Push(new TaskBuffer(buffer, fileName));
            Buffer = Buffers.Peek();
        }

        /// <summary>
        /// The position is captured after whitespace is skipped, so it is where the token's first
        /// character sits. The checks run in this order: EOF, letter (identifier), digit or sign
        /// (number), quote (string), then punctuation. A character that matches none of them
        /// returns the shared Error token.
        /// </summary>
        public TaskToken GetNext()
        {
            SkipDummyChars();

            LastTokenCol = Buffer.colNumber;
            LastTokenLine = Buffer.lineNumber;
            LastTokenFileName = Buffer.FileName;

            if (this.IsEOF())
            {
                this.LastToken = new TaskToken(TaskTokenType.EOF);
                return this.LastToken;
            }

            if (this.IsAlpha())
            {
                this.LastToken = this.GetIdentifier();
                return this.LastToken;
            }

            if (this.IsDigit())
            {
                this.LastToken = this.GetNumber();
                return this.LastToken;
            }

            if (this.IsString())
            {
                this.LastToken = this.GetString();
                return this.LastToken;
            }

            TaskToken ret = this.GetOperator();

            // After a comment is skipped, the recursive call records the position of the token
            // that follows the comment.
            if (ret == TaskToken.OpenComment)
            {
                this.SkipComment();
                this.LastToken = this.GetNext();
                return this.LastToken;
            }

            if (ret == TaskToken.OpenOneLineComment)
            {
                this.SkipOneLineComment();
                this.LastToken = this.GetNext();
                return this.LastToken;
            }

            this.LastToken = ret;
            return this.LastToken;
        }

        private bool IsAlpha()
        {
            return this.IsAlpha(this.GetChar());
        }

        private bool IsAlpha(char ch)
        {
            return ch >= 'a' && ch <= 'z' || ch >= 'A' && ch <= 'Z';
        }

        private bool IsDigit()
        {
            return this.IsDigit(this.GetChar());
        }

        /// <summary>
        /// '+' and '-' count as number starts, so a sign begins a Number token: "-12" becomes one
        /// token, and a lone "-" becomes a one-character Number.
        /// </summary>
        private bool IsDigit(char ch)
        {
            return ch >= '0' && ch <= '9' || ch == '+' || ch == '-';
        }


        private bool IsEOF()
        {
            return Buffer.EOF();
        }

        private bool IsString()
        {
            return GetChar() == Quote;
        }

        /// <summary>
        /// Reads a letter followed by letters, digits, '.', '_' or '-', so a dotted type name such
        /// as "A.B.C" or a hyphenated name forms a single token. The loop stops if NextChar
        /// switches to another buffer, so an identifier never spans the end of an included file.
        /// The column then advances by the token's length.
        /// </summary>
        private TaskToken GetIdentifier()
        {
            TaskBuffer current = this.Buffer;
            int begin = current.cursor;
            this.NextChar();
            char c;
            while (this.Buffer == current)
            {
                c = this.GetChar();
                if (this.IsAlpha(c) || Char.IsDigit(c) || c == '.' || c == '_' || c == '-')
                {
                    this.NextChar();
                }
                else
                {
                    break;
                }
            }
            int count = current.cursor - begin;
            current.colNumber += count;
            return new TaskToken(TaskTokenType.Identifier, current.Buffer.Substring(begin, count));
        }

        /// <summary>
        /// Reads a leading sign or digit, then digits with at most one '.'. For example, "3.14.5"
        /// yields "3.14" and leaves ".5" for the next call. The text is returned unconverted;
        /// ParseValue decides between int and float.
        /// </summary>
        private TaskToken GetNumber()
        {
            TaskBuffer current = this.Buffer;
            int begin = current.cursor;
            bool floatType = false;
            this.NextChar();
            char c;
            while (this.Buffer == current)
            {
                c = this.GetChar();
                if (Char.IsDigit(c))
                {
                    this.NextChar();
                }
                else if (c == '.' && !floatType)
                {
                    floatType = true;
                    this.NextChar();
                }
                else
                {
                    break;
                }
            }

            int count = current.cursor - begin;
            current.colNumber += count;
            return new TaskToken(TaskTokenType.Number, current.Buffer.Substring(begin, count));
        }

        private TaskToken GetOperator()
        {
            int oldCursor = this.Buffer.cursor;
            TaskToken ret = TaskToken.Error;
            if (this.GetChar() == '{')
            {
                this.NextChar();
                ret = TaskToken.OpenBrace;
            }
            else 
            if (this.GetChar() == '}')
            {
                this.NextChar();
                ret = TaskToken.CloseBrace;
            }
            else 
            if (this.GetChar() == '(')
            {
                this.NextChar();
                ret = TaskToken.OpenParentheses;
            }
            else 
            if (this.GetChar() == ')') 
            {
                this.NextChar();
                ret = TaskToken.CloseParentheses;
            }
            else 
            if (this.GetChar() == ';') 
            {
                this.NextChar();
                ret = TaskToken.Semicolon;
            }
            else 
            if (this.GetChar() == ':') 
            {
                this.NextChar();
                ret = TaskToken.Colon;
            }
            else 
            if (this.GetChar() == '=') 
            {
                this.NextChar();
                ret = TaskToken.Assign;
            }
            else 
            if (this.GetChar() == ',') 
            {
                this.NextChar();
                ret = TaskToken.Comma;
            }
            else 
            if (this.GetChar() == '/') 
            {
                this.NextChar();
                if (this.GetChar() == '*')
                {
                    this.NextChar();
                    ret = TaskToken.OpenComment;
                }
                else 
                if (this.GetChar() == '/')
                {
                    this.NextChar();
                    ret = TaskToken.OpenOneLineComment;
                }
            }
            else 
            if (this.GetChar() == '*')
            {
                this.NextChar();
                if (this.GetChar() == '/')
                {
                    this.NextChar();
                    ret = TaskToken.CloseComment;
                }
            }
            this.Buffer.colNumber += this.Buffer.cursor - oldCursor;
            return ret;
        }

        /// <summary>
        /// Reads the text between double quotes with no escape handling, so a string cannot contain
        /// a quote. Reaching '\0' before the closing quote returns an EOF token. Example: for "abc"
        /// the cursor ends one past the closing quote, length is 4, and the returned text is the 3
        /// characters abc.
        /// </summary>
        private TaskToken GetString()
        {
            this.NextChar();
            int begin = this.Buffer.cursor;
            while (this.GetChar() != '\"' && this.GetChar() != '\0')
            {
                this.NextChar();
            }
            if (this.IsEOF())
            {
                return new TaskToken(TaskTokenType.EOF);
            }
            this.NextChar();
            int length = this.Buffer.cursor - begin;
            this.Buffer.colNumber += length;
            return new TaskToken(TaskTokenType.String, this.Buffer.Buffer.Substring(begin, length - 1));
        }

        private void SkipComment()
        {
            while (this.GetChar() != '\0')
            {
                if (this.GetChar() == '\n')
                {
                    this.Buffer.colNumber = 1;
                    this.Buffer.lineNumber++;
                }
                if (this.GetChar() == '*')
                {
                    this.NextChar();
                    this.Buffer.colNumber++;
                    if (this.GetChar() == '/')
                    {
                        this.NextChar();
                        this.Buffer.colNumber++;
                        break;
                    }
                }
                else
                {
                    this.NextChar();
                    this.Buffer.colNumber++;
                }
            }
        }

        /// <summary>
        /// Consumes everything through the newline that ends the comment, then moves the position
        /// to the start of the next line. The line count is advanced even when the comment ends at
        /// '\0' without a newline.
        /// </summary>
        private void SkipOneLineComment()
        {
            while (this.GetChar() != '\0')
            {
                if (this.GetChar() == '\n')
                {
                    this.NextChar();
                    break;
                }
                this.NextChar();
            }
            this.Buffer.colNumber = 1;
            this.Buffer.lineNumber++;
        }

        /// <summary>
        /// Reads raw text up to '\0' or '&lt;', leaving that character unread, while tracking lines
        /// and tab widths.
        /// </summary>
        private TaskToken GetText()
        {
            int begin = this.Buffer.cursor;
            while (true)
            {
                char c = this.GetChar();
                if (c == '\n')
                {
                    this.Buffer.lineNumber++;
                    this.Buffer.colNumber = 1;
                }
                else if (c == '\t')
                {
                    this.Buffer.colNumber += TabSize;
                }
                else 
                if (c == '\0' || c == '<')
                {
                    break;
                }
                else
                if (c != '<')
                {
                    this.Buffer.colNumber++;
                }
                this.NextChar();
            }
            int length = this.Buffer.cursor - begin;
            return new TaskToken(TaskTokenType.Text, this.Buffer.Buffer.Substring(begin, length));
        }

        /// <summary>
        /// Skips spaces, tabs, '\r' and '\n', updating line and column: '\r' counts as one column
        /// and '\n' resets the column to 1. Stops at the first other character, including '\0'.
        /// </summary>
        private void SkipDummyChars()
        {
            while (true)
            {
                char ch = this.GetChar();
                if (ch == '\n')
                {
                    this.Buffer.lineNumber++;
                    this.Buffer.colNumber = 1;
                }
                else
                if (ch == '\t')
                {
                    this.Buffer.colNumber += TabSize;
                }
                else
                if (ch == ' ' || ch == '\r')
                {
                    this.Buffer.colNumber++;
                }
                else
                {
                    break;
                }
                this.NextChar();
            }
        }
    }
}
