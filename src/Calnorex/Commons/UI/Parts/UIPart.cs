/*
 * Registers named UI part kinds in a static dictionary keyed by id. The static constructor creates
 * the four shared kinds once.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.UI.Parts
{
    public class UIPart
    {
        protected static Dictionary<string, UIPart> Parts;
        public static UIPart Group;
        public static UIPart Element;
        public static UIPart CardPortrait;
        public static UIPart CardCost;
        public string Id { get; private set; }

        public UIPart(string id)
        {
            Id = id;
            if (Parts == null)
            {
                Parts = new Dictionary<string, UIPart>();
            }
            // Dictionary.Add throws on a duplicate key, so each id can be constructed only once
            // per run.
            Parts.Add(id, this);
        }

        static UIPart()
        {
            CardPortrait = new UIPart("card portrait");
            CardCost = new UIPart("card cost");
            Group = new UIPart("group");
            Element = new UIPart("element");
        }

    }
}
