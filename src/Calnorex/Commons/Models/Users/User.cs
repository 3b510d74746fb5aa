using System;
using Calnorex.Commons.Models.Flags;

namespace Calnorex.Commons.Models.Users
{
    /// <summary>
    /// The player's account on the game's server, as the server's world gives it.
    /// </summary>
    public class User
    {
        public User(long id, long vgnId, IFlagSet gameFlags, IFlagSet customFlags, int txCount, DateTime createdOn)
        {
            Id = id;
            VgnId = vgnId;
            GameFlags = gameFlags;
            CustomFlags = customFlags;
            TxCount = txCount;
            CreatedOn = createdOn;
        }

        public long Id { get; private set; }

        public long VgnId { get; private set; }

        public IFlagSet GameFlags { get; private set; }

        public IFlagSet CustomFlags { get; private set; }

        /// <summary>
        /// How many transactions the server has taken from this user.
        /// </summary>
        public int TxCount { get; private set; }

        public DateTime CreatedOn { get; private set; }
    }
}
