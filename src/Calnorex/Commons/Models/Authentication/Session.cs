using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Models.Authentication
{
    /// <summary>
    /// A user signed in on the game's server: its ids and the token that its requests carry.
    /// When the credentials of a sign-in belong to another user than the one playing, the server
    /// names both in MergeUsers instead, and the player chooses which one to keep.
    /// </summary>
    public class Session
    {
        public Session(long userId, long vgnId, string token)
        {
            UserId = userId;
            VgnId = vgnId;
            Token = token;
        }

        public Session(JSONArray mergeUsers)
        {
            MergeUsers = mergeUsers;
        }

        public long UserId { get; private set; }

        public long VgnId { get; private set; }

        public string Token { get; private set; }

        public JSONArray MergeUsers { get; private set; }

        public override string ToString()
        {
            return MergeUsers != null ? "[Session: merge " + MergeUsers + "]" : string.Format("[Session: user {0}, vgn {1}]", UserId, VgnId);
        }
    }
}
