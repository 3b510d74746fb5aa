namespace Calnorex.Commons.Events.Authentication
{
    /// <summary>
    /// Sent when another user signs in on this device.
    /// </summary>
    public class SignInEventArgs : BasicEventArgs
    {
        public SignInEventArgs(long oldUserId, long newUserId)
        {
            OldUserId = oldUserId;
            NewUserId = newUserId;
        }

        public override string Name
        {
            get { return "SIGN_IN"; }
        }

        /// <summary>
        /// 0 when nobody played on this device before.
        /// </summary>
        public long OldUserId { get; private set; }

        public long NewUserId { get; private set; }
    }
}
