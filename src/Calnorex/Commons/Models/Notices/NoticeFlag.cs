using Calnorex.Commons.Models.Flags;

namespace Calnorex.Commons.Models.Notices
{
    /// <summary>
    /// The flags of a notice: Processed once the player read it, Accepted when its rewards were
    /// claimed then.
    /// </summary>
    public class NoticeFlag : IFlag
    {
        public static readonly NoticeFlag Processed = new NoticeFlag(0);
        public static readonly NoticeFlag Accepted = new NoticeFlag(1);

        private NoticeFlag(int number)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }
}
