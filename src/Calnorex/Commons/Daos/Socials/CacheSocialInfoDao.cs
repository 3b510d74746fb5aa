/*
 * An in-memory cache for social lookups: social id to vgn id per network, vgn id to social ids,
 * picture URLs per network and social id, and two friend lists. Each getter returns null on a
 * miss, and the matching Save method fills the entry. SaveSocialIds and the two friend-list savers
 * store the caller's objects by reference, so later changes to those objects show through the
 * cache. ClearCache resets all five stores together.
 */
using System.Collections.Generic;
using Calnorex.Commons.Daos;
using Calnorex.Commons.Models.Socials;

namespace Calnorex.Commons.Daos.Socials
{
    public class CacheSocialInfoDao : ICacheControl, ISocialInfoDao
    {
        protected IList<SocialUser> friendsWithAppCache;
        protected IList<SocialUser> friendsWithoutAppCache;

        /// <summary>
        /// Two levels: network, then social id to vgn id. SaveVgnId creates each inner dictionary
        /// the first time its network is saved.
        /// </summary>
        protected Dictionary<SocialNetwork, Dictionary<string, long>> vgnIdsCache =
            new Dictionary<SocialNetwork, Dictionary<string, long>>();

        /// <summary>
        /// The reverse of vgnIdsCache, keyed by vgn id. SaveSocialIds replaces each entry whole.
        /// </summary>
        protected Dictionary<long, Dictionary<SocialNetwork, string>> socialIdsCache =
            new Dictionary<long, Dictionary<SocialNetwork, string>>();

        protected Dictionary<SocialNetwork, Dictionary<string, string>> picturesUrlsCache =
            new Dictionary<SocialNetwork, Dictionary<string, string>>();

        public long? GetVgnId( SocialNetwork socialNetwork, string socialId )
        {
            Dictionary<string, long> idsDictionary;
            long vgnId;

            // The || short-circuits, so the inner lookup runs only when the network has a
            // dictionary. For example, a known network with an unknown social id still gives null.
            if( !vgnIdsCache.TryGetValue( socialNetwork, out idsDictionary ) || !idsDictionary.TryGetValue( socialId, out vgnId ) )
            {
                return null;
            }

            return vgnId;
        }

        public void SaveVgnId( SocialNetwork socialNetwork, string socialId, long vgnId )
        {
            Dictionary<string, long> idsDictionary;

            if( !vgnIdsCache.TryGetValue( socialNetwork, out idsDictionary ) )
            {
                vgnIdsCache[ socialNetwork ] = idsDictionary = new Dictionary<string, long>();
            }

            // A repeated social id on the same network overwrites the earlier vgn id.
            idsDictionary[ socialId ] = vgnId;
        }

        public Dictionary<SocialNetwork, string> GetSocialIds( long vgnId )
        {
            Dictionary<SocialNetwork, string> socialIdsDictionary;

            if( socialIdsCache.TryGetValue( vgnId, out socialIdsDictionary ) )
            {
                return socialIdsDictionary;
            }

            return null;
        }

        public void SaveSocialIds(long vgnId, Dictionary<SocialNetwork, string> socialIds )
        {
            Dictionary<SocialNetwork, string> socialIdsDictionary;

            if( !socialIdsCache.TryGetValue( vgnId, out socialIdsDictionary ) )
            {
                socialIdsCache[ vgnId ] = socialIdsDictionary = new Dictionary<SocialNetwork, string>();
            }

            // Any earlier dictionary for this vgn id is replaced rather than merged. A null
            // argument is stored as is, and GetSocialIds then returns null for that id, the same
            // as a miss.
            socialIdsCache[ vgnId ] = socialIds;
        }

        public string GetPictureUrl( SocialNetwork socialNetwork, string socialId )
        {
            Dictionary<string, string> urlsDictionary;
            string pictureUrl;

            // A stored null URL comes back as null, the same as a miss.
            if( picturesUrlsCache.TryGetValue( socialNetwork, out urlsDictionary ) && urlsDictionary.TryGetValue( socialId, out pictureUrl ) )
            {
                return pictureUrl;
            }

            return null;
        }

        public void SavePictureUrl( SocialNetwork socialNetwork, string socialId, string pictureUrl )
        {
            Dictionary<string, string> urlsDictionary;

            if( !picturesUrlsCache.TryGetValue( socialNetwork, out urlsDictionary ) )
            {
                picturesUrlsCache[ socialNetwork ] = urlsDictionary = new Dictionary<string, string>();
            }

            urlsDictionary[ socialId ] = pictureUrl;
        }

        public IList<SocialUser> GetFriendsWithApp()
        {
            // Null until SaveFriendsWithApp is called and again after ClearCache.
            return friendsWithAppCache;
        }

        public void SaveFriendsWithApp( IList<SocialUser> friends )
        {
            friendsWithAppCache = friends;
        }

        public IList<SocialUser> GetFriendsWithoutApp()
        {
            return friendsWithoutAppCache;
        }

        public void SaveFriendsWithoutApp( IList<SocialUser> friends )
        {
            friendsWithoutAppCache = friends;
        }

        /// <summary>
        /// The dictionaries are emptied in place, while the friend lists are reset to null so their
        /// getters report a miss.
        /// </summary>
        public void ClearCache()
        {
            vgnIdsCache.Clear();
            socialIdsCache.Clear();
            picturesUrlsCache.Clear();
            friendsWithAppCache = null;
            friendsWithoutAppCache = null;
        }
    }
}
