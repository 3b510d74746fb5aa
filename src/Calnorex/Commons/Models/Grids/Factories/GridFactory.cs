#region

using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Grids.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Grids;

#endregion

namespace Calnorex.Commons.Models.Grids.Factories
{
    /// <summary>
    /// Makes the grids of the world: the size comes from the grid settings, the area from the
    /// world, and each grid gets the capabilities (indexes) that GetCapabilities lists.
    /// </summary>
    public class GridFactory
    {
        public IGrid CreateGrid(int gridCode, Index2 offset, IEnumerable<Rectangle> rectangles)
        {
            GridDefinition definition = SettingsModel.Instance.GetSettings<GridSettings>().GetDefinition(gridCode);
            var grid = new Grid(gridCode, definition.Dimension, new GridArea(offset, rectangles));
            foreach (ICapability capability in GetCapabilities())
            {
                grid.AddCapability(capability);
            }
            return grid;
        }

        /// <summary>
        /// New capabilities for each grid; none by default.
        /// </summary>
        protected virtual IEnumerable<ICapability> GetCapabilities()
        {
            yield break;
        }
    }
}
