using System;

namespace Calnorex.Commons.Models.Socials
{
    /// <summary>
    /// A user's profile on a social network, as the network gives it; any field the network
    /// does not share stays null.
    /// </summary>
    public class SocialUser
    {
        public SocialUser(SocialNetwork network, string socialId, string name, string email, Gender gender, DateTime? birthday, string pictureUrl)
        {
            Network = network;
            SocialId = socialId;
            Name = name;
            Email = email;
            Gender = gender;
            Birthday = birthday;
            PictureUrl = pictureUrl;
        }

        public SocialNetwork Network { get; private set; }

        public string SocialId { get; private set; }

        public string Name { get; private set; }

        public string Email { get; private set; }

        public Gender Gender { get; private set; }

        public DateTime? Birthday { get; private set; }

        public string PictureUrl { get; private set; }

        public override string ToString()
        {
            return string.Format("[SocialUser: {0} {1} {2}]", Network, SocialId, Name);
        }
    }
}
