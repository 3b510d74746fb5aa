#region

using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Capabilities;

#endregion

namespace Calnorex.Commons.Models.Grids.Definitions
{
    /// <summary>
    /// A piece of land that can be added to a grid (grid settings, "expansion"): the rectangles
    /// it adds. What it costs is a capability (its buyable).
    /// </summary>
    public class ExpansionDefinition : Capable
    {
        public ExpansionDefinition(int code, IEnumerable<Rectangle> rectangles)
        {
            Code = code;
            Rectangles = new List<Rectangle>(rectangles);
        }

        public int Code { get; private set; }

        public IList<Rectangle> Rectangles { get; private set; }
    }
}
