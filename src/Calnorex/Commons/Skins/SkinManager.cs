/*
 * Stores skins under a single key chosen from id, type or parent, so skins and lookups that use
 * different fields share one key space.
 */
namespace Calnorex.Commons.Skins
{
    using System.Collections.Generic;

    public class SkinManager
    {
        public SkinManager()
        {
        }

        private Dictionary<string, ISkin> skins = new Dictionary<string, ISkin>();

        /// <summary>
        /// The first non-empty value of id and type wins; otherwise parent is used as given.
        /// Find("", "primary", "menu") therefore looks up "primary".
        /// </summary>
        private string GetKey(string skinId, string skinType, string parent)
        {
            if (!string.IsNullOrEmpty(skinId))
            {
                return skinId;
            }
            if (!string.IsNullOrEmpty(skinType))
            {
                return skinType;
            }
            return parent;
        }

        private string GetKey(ISkin skin)
        {
            return GetKey(skin.Id, skin.Type, skin.Parent);
        }

        public void Add(ISkin newSkin)
        {
            // A later skin with the same key replaces the earlier one.
            skins[GetKey(newSkin)] = newSkin;
        }

        public ISkin Find(string skinId, string skinType, string parent)
        {
            ISkin skin = null;
            if (skins.TryGetValue(GetKey(skinId, skinType, parent), out skin))
            {
                return skin;
            }
            return null;
        }
    }
}
