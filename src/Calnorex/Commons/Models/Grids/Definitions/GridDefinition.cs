#region

using System.Collections.Generic;
using Calnorex.Commons.Geometry;

#endregion

namespace Calnorex.Commons.Models.Grids.Definitions
{
    /// <summary>
    /// A grid of the grid settings: its size, the area it starts with, and the expansions that
    /// can be added to it.
    /// </summary>
    public class GridDefinition
    {
        public GridDefinition(int code, Dimension dimension, Index2 offset, IList<Rectangle> rectangles, IList<ExpansionDefinition> expansions)
        {
            Code = code;
            Dimension = dimension;
            Offset = offset;
            Rectangles = rectangles ?? new List<Rectangle>();
            Expansions = expansions ?? new List<ExpansionDefinition>();
        }

        public int Code { get; private set; }

        public Dimension Dimension { get; private set; }

        public Index2 Offset { get; private set; }

        public IList<Rectangle> Rectangles { get; private set; }

        public IList<ExpansionDefinition> Expansions { get; private set; }
    }
}
