using Calnorex.Commons.Models.Socials;

namespace Calnorex.Commons.Backend.Communication.Login
{
    /// <summary>
    /// One of the accounts a sign-in could go on with, as the server sums it up.
    /// </summary>
    public class MergerUser
    {
        public MergerUser(SocialNetwork network, long userId, long vgnId)
        {
            Network = network;
            UserId = userId;
            VgnId = vgnId;
        }

        /// <summary>
        /// The network the account signs in with.
        /// </summary>
        public SocialNetwork Network { get; private set; }

        public long UserId { get; private set; }

        public long VgnId { get; private set; }
    }
}
