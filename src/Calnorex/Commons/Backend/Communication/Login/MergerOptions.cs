namespace Calnorex.Commons.Backend.Communication.Login
{
    /// <summary>
    /// The two accounts a sign-in found, of which the player keeps one: the one playing and the
    /// one the new credentials belong to.
    /// </summary>
    public class MergerOptions
    {
        public MergerOptions(MergerUser userOne, MergerUser userTwo)
        {
            UserOne = userOne;
            UserTwo = userTwo;
        }

        public MergerUser UserOne { get; private set; }

        public MergerUser UserTwo { get; private set; }
    }
}
