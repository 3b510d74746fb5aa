namespace Calnorex.Commons.Events.Timers
{
    /// <summary>
    /// An item that time spawns appeared; sent for the item's code.
    /// </summary>
    public class TimeSpawnEventArgs : BasicEventArgs
    {
        public TimeSpawnEventArgs(string itemCode)
        {
            ItemCode = itemCode;
        }

        public override string Name
        {
            get { return "TIME_SPAWN"; }
        }

        public override object TargetId
        {
            get { return ItemCode; }
        }

        public string ItemCode { get; private set; }
    }
}
