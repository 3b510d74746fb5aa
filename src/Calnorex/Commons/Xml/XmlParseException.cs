/*
 * Exception for XML parse failures, optionally located by line and column.
 */
using System;

namespace Calnorex.Commons.Xml
{
    public class XmlParseException : Exception
    {
        public XmlParseException()
        {
        }

        public XmlParseException(int line, int col, string message)
            : base(string.Format("Parse error at ({0},{1}): {2}.", line, col, message))
        {
        }
        
        /// <summary>
        /// Uses the message as given, without the position prefix.
        /// </summary>
        public XmlParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
