using System;

namespace Calnorex.Commons.Tasks.Parse
{
    /// <summary>
    /// A task script that the reader cannot read, with the file, line and column where it stopped.
    /// </summary>
    public class TaskParseException : Exception
    {
        public TaskParseException(int line, int col, string message)
            : this(line, col, null, message)
        {
        }

        public TaskParseException(int line, int col, string fileName, string message)
            : base(string.Format("Parse error in '{0}' at ({1},{2}): {3}", fileName, line, col, message))
        {
        }
    }
}
