namespace Calnorex.Commons.Models.Socials
{
    /// <summary>
    /// What a social network gave to sign a user in: the network, the user's id on it and the
    /// access token, which is empty for an anonymous user.
    /// </summary>
    public class Credentials
    {
        public Credentials(SocialNetwork network, string socialId, string token)
        {
            Network = network;
            SocialId = socialId;
            Token = token;
        }

        public SocialNetwork Network { get; private set; }

        public string SocialId { get; private set; }

        public string Token { get; private set; }

        public override string ToString()
        {
            return string.Format("[Credentials: {0} {1}]", Network, SocialId);
        }
    }
}
