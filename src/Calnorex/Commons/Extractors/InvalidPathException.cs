/*
 * Exception for a path string that is not in the expected attribute and capability form.
 */
using System;

namespace Calnorex.Commons.Extractors
{
    public class InvalidPathException : Exception
    {
        public InvalidPathException()
        {
        }

        /// <summary>
        /// The single string is the rejected path, not a message; it is embedded in a fixed message
        /// describing the accepted forms.
        /// </summary>
        public InvalidPathException(string path) : base("Path: " + path + " is not in the correct form {attribute}(capability.attribute)|{attribute}|(capability.attribute)")
        {
        }

        public InvalidPathException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
