/*
 * Writes a message with an exception at one of five levels, from debug to fatal; each method takes
 * both arguments.
 */
using System;

namespace Calnorex.Commons.Logging.Appenders.Adapters
{
    public interface ILogAdapter
    {
        void WriteDebug(string message, Exception e);

        void WriteInfo(string message, Exception e);

        void WriteWarn(string message, Exception e);

        void WriteError(string message, Exception e);

        void WriteFatal(string message, Exception e);
    }
}
