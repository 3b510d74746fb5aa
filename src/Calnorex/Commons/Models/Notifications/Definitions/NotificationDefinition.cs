namespace Calnorex.Commons.Models.Notifications.Definitions
{
    /// <summary>
    /// A kind of notification: its name, the class of the provider that makes them, and how many
    /// of them are scheduled at most (null: all).
    /// </summary>
    public class NotificationDefinition
    {
        public NotificationDefinition(string name, string className, int? maxAmount)
        {
            Name = name;
            ClassName = className;
            MaxAmount = maxAmount;
        }

        public string Name { get; private set; }

        public string ClassName { get; private set; }

        public int? MaxAmount { get; private set; }
    }
}
