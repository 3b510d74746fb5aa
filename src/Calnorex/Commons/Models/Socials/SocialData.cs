namespace Calnorex.Commons.Models.Socials
{
    /// <summary>
    /// The outcome of signing in to a social network: the credentials and the user's profile.
    /// </summary>
    public class SocialData
    {
        public SocialData(Credentials credentials, SocialUser socialUser)
        {
            Credentials = credentials;
            SocialUser = socialUser;
        }

        public Credentials Credentials { get; private set; }

        public SocialUser SocialUser { get; private set; }
    }
}
