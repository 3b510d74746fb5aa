/*
 * Exception for XML serialization failures.
 */
using System;

namespace Calnorex.Commons.Xml
{
    public class XmlSerializeException : Exception
    {
        public XmlSerializeException()
        {
        }

        /// <summary>
        /// Wraps the text, so "bad type" becomes "Serialize error, bad type."
        /// </summary>
        public XmlSerializeException(string message)
            : base(string.Format("Serialize error, {0}.", message))
        {
        }

        /// <summary>
        /// Passes the message through unformatted, unlike the single-string constructor.
        /// </summary>
        public XmlSerializeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
