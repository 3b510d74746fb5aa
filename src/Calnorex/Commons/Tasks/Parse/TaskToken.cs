/*
 * Represents one lexical token as a TaskTokenType plus optional text. The static instances are
 * shared, value-less tokens for punctuation and comment markers. TaskTokenizer.GetNext tells
 * comment markers apart by reference comparison against these instances, so GetOperator has to
 * return them rather than new tokens.
 */
namespace Calnorex.Commons.Tasks.Parse
{
    public class TaskToken
    {
        public static readonly TaskToken Error = new TaskToken(TaskTokenType.Error);
        public static readonly TaskToken OpenComment = new TaskToken(TaskTokenType.OpenComment);
        public static readonly TaskToken OpenOneLineComment = new TaskToken(TaskTokenType.OpenOneLineComment);
        public static readonly TaskToken CloseComment = new TaskToken(TaskTokenType.CloseComment);
        public static readonly TaskToken OpenBrace = new TaskToken(TaskTokenType.OpenBrace);
        public static readonly TaskToken CloseBrace = new TaskToken(TaskTokenType.CloseBrace);
        public static readonly TaskToken OpenParentheses = new TaskToken(TaskTokenType.OpenParentheses);
        public static readonly TaskToken CloseParentheses = new TaskToken(TaskTokenType.CloseParentheses);
        public static readonly TaskToken Semicolon = new TaskToken(TaskTokenType.Semicolon);
        public static readonly TaskToken Colon = new TaskToken(TaskTokenType.Colon);
        public static readonly TaskToken Comma = new TaskToken(TaskTokenType.Comma);
        public static readonly TaskToken Assign = new TaskToken(TaskTokenType.Assign);
        public static readonly TaskToken Number = new TaskToken(TaskTokenType.Number);

        public TaskToken(TaskTokenType type)
        {
            this.Type = type;
            this.Value = null;
        }
        /// <summary>
        /// Used where the text matters: identifiers, numbers and strings.
        /// </summary>
        public TaskToken(TaskTokenType type, string value)
        {
            this.Type = type;
            this.Value = value;
        }

        public TaskTokenType Type { get; private set; }
        public string Value { get; private set; }
    }
}
