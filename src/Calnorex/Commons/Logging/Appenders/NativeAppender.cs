using log4net.Appender;
using log4net.Core;
using UnityEngine;

namespace Calnorex.Commons.Logging.Appenders
{
    /// <summary>
    /// Writes log events to the engine's log: errors and worse as errors, warnings as warnings,
    /// the rest as plain messages. Without a layout the message is written with its level and
    /// logger name.
    /// </summary>
    public class NativeAppender : AppenderSkeleton
    {
        protected override void Append(LoggingEvent loggingEvent)
        {
            string message = Layout != null
                ? RenderLoggingEvent(loggingEvent)
                : string.Format("{0} {1} - {2}", loggingEvent.Level, loggingEvent.LoggerName, loggingEvent.RenderedMessage);
            if (loggingEvent.ExceptionObject != null && (Layout == null || Layout.IgnoresException))
            {
                message += "\n" + loggingEvent.ExceptionObject;
            }

            if (loggingEvent.Level >= Level.Error)
            {
                Debug.LogError(message);
            }
            else if (loggingEvent.Level >= Level.Warn)
            {
                Debug.LogWarning(message);
            }
            else
            {
                Debug.Log(message);
            }
        }
    }
}
