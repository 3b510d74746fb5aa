#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Grids
{
    /// <summary>
    /// Facing of an item or a character on a grid, one of eight, known by a short code ("S",
    /// "NE", ...) that the world data and the server use.
    /// </summary>
    public class Orientation
    {
        private static readonly Dictionary<string, Orientation> byCode = new Dictionary<string, Orientation>();

        public static readonly Orientation South = new Orientation("S");
        public static readonly Orientation North = new Orientation("N");
        public static readonly Orientation East = new Orientation("E");
        public static readonly Orientation West = new Orientation("W");
        public static readonly Orientation SouthWest = new Orientation("SW");
        public static readonly Orientation SouthEast = new Orientation("SE");
        public static readonly Orientation NorthEast = new Orientation("NE");
        public static readonly Orientation NorthWest = new Orientation("NW");

        private Orientation(string code)
        {
            Code = code;
            byCode[code] = this;
        }

        public string Code { get; private set; }

        /// <summary>
        /// The orientation of a code; an empty or unknown code faces south, the way items are
        /// placed by default.
        /// </summary>
        public static Orientation GetByCode(string code)
        {
            Orientation orientation;
            if (code != null && byCode.TryGetValue(code, out orientation))
            {
                return orientation;
            }
            return South;
        }

        public override string ToString()
        {
            return Code;
        }
    }
}
