using System;

namespace Calnorex.Commons.Models.Notifications
{
    /// <summary>
    /// A notification of the device, due at FireDate, saying the text of Message (a locale id).
    /// </summary>
    public class LocalNotificationInfo
    {
        public LocalNotificationInfo(DateTime fireDate, string message)
        {
            FireDate = fireDate;
            Message = message;
        }

        public DateTime FireDate { get; private set; }

        public string Message { get; private set; }
    }
}
