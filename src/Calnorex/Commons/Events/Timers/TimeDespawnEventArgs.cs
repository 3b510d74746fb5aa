namespace Calnorex.Commons.Events.Timers
{
    /// <summary>
    /// An item that time spawns went away; sent for the item's code.
    /// </summary>
    public class TimeDespawnEventArgs : BasicEventArgs
    {
        public TimeDespawnEventArgs(string itemCode)
        {
            ItemCode = itemCode;
        }

        public override string Name
        {
            get { return "TIME_DESPAWN"; }
        }

        public override object TargetId
        {
            get { return ItemCode; }
        }

        public string ItemCode { get; private set; }
    }
}
