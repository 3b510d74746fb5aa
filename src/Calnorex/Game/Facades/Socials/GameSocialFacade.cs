using System.Collections.Generic;
using Calnorex.Commons.Facades.Socials;
using Calnorex.Commons.Models.Socials;

namespace Calnorex.Game.Facades.Socials
{
    /// <summary>
    /// The game's social facade, which also tells the users of this device apart by network.
    /// </summary>
    public class GameSocialFacade : SocialFacade
    {
        /// <summary>
        /// The users of this device that signed in with the network.
        /// </summary>
        public IEnumerable<long> GetLocalUserIds(SocialNetwork network)
        {
            return SocialService.FindUsersIds(network);
        }
    }
}
