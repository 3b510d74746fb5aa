namespace Calnorex.Commons.Events.Backend
{
    /// <summary>
    /// A flag the server keeps for the player went on or off; sent for the flag's name.
    /// </summary>
    public class ChangeFlagEventArgs : BasicEventArgs
    {
        public ChangeFlagEventArgs(string flag, bool active)
        {
            Flag = flag;
            Active = active;
        }

        public override string Name
        {
            get { return "CHANGE_FLAG"; }
        }

        public override object TargetId
        {
            get { return Flag; }
        }

        public string Flag { get; private set; }

        public bool Active { get; private set; }
    }
}
