/*
 * Extends the common merge account with the game's figures: coins, player and hero levels, and
 * four resource amounts.
 */
using Calnorex.Commons.Backend.Communication.Login;
using Calnorex.Commons.Models.Socials;

namespace Calnorex.Game.Backend.Communication.Login
{
    /// <summary>
    /// An account to choose in a merge, with the levels and amounts that the account popups show.
    /// </summary>
    public class GameMergerUser : MergerUser
    {
        /// <summary>
        /// network, userId and vgnId go to the base; the other values are stored as given, without
        /// checks.
        /// </summary>
        public GameMergerUser(SocialNetwork network, long userId, long vgnId, int coins, int xpLevel, int heroXpLevel,
            int gold, int food, int wood, int metal) : base(network, userId, vgnId)
        {
            Coins = coins;
            XpLevel = xpLevel;
            HeroXpLevel = heroXpLevel;
            Gold = gold;
            Food = food;
            Wood = wood;
            Metal = metal;
        }

        /// <summary>
        /// The setters are private and only the constructor calls them, so the values stay fixed
        /// after construction.
        /// </summary>
        public int Coins { get; private set; }

        public int XpLevel { get; private set; }

        public int HeroXpLevel { get; private set; }

        public int Gold { get; private set; }

        public int Food { get; private set; }

        public int Wood { get; private set; }

        public int Metal { get; private set; }
    }
}
