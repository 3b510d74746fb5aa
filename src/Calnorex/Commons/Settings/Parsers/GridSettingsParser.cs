/*
 * Builds GridSettings from the grid configuration, keyed by grid code. Each grid gets a definition
 * with its size, its offset, the rectangles of its starting area and its expansions. MapRectangles
 * turns an area into rectangles. A missing width or length takes the grid's own size for the
 * starting area, or the expansions' default size for an expansion.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Grids.Definitions;
using Calnorex.Commons.Settings.Grids;
using Calnorex.Commons.Settings.Parsers.Dtos.Grids;

namespace Calnorex.Commons.Settings.Parsers
{
	/// <summary>
	/// Reads the grid settings: each grid's size, the area it starts with and its expansions.
	/// </summary>
	public class GridSettingsParser : BaseSettingsParser<GridConfigDto>
	{
		public GridSettingsParser (string path) : base(path)
		{
		}

		protected override IEnumerator Map (GridConfigDto config, ParserContext context)
		{
			// Keyed by code, so a later grid with the same code replaces an earlier one.
			var grids = new Dictionary<int, GridDefinition> ();
			foreach (GridDefinitionDto grid in config.Grids) {
				var expansions = new List<ExpansionDefinition> ();
				if (grid.Expansions != null && grid.Expansions.Expansions != null) {
					foreach (ExpansionDefinitionDto expansion in grid.Expansions.Expansions) {
						expansions.Add (new ExpansionDefinition (expansion.Code, MapRectangles (expansion.Area, grid.Expansions.DefaultWidth, grid.Expansions.DefaultLength)));
					}
				}
				Index2 offset = grid.Area != null ? new Index2 (grid.Area.X, grid.Area.Y) : Index2.Zero;
				grids[grid.Code] = new GridDefinition (grid.Code, new Dimension (grid.Width, grid.Length), offset,
					MapRectangles (grid.Area, grid.Width, grid.Length), expansions);
			}
			yield return new GridSettings (grids);
		}

		/// <summary>
		/// The area's rectangles, a missing size or corner taking the default.
		/// </summary>
		protected static List<Rectangle> MapRectangles (AreaDefinitionDto area, int defaultWidth, int defaultLength)
		{
			var rectangles = new List<Rectangle> ();
			if (area != null && area.Rectangles != null) {
				foreach (RectangleDto rectangle in area.Rectangles) {
					// A missing corner becomes 0 and a missing size becomes the default: X 2, Y
					// unset, Width unset and Length 3, with defaults 10 and 12, gives Rectangle(2,
					// 0, 10, 3).
					rectangles.Add (new Rectangle (rectangle.X ?? 0, rectangle.Y ?? 0, rectangle.Width ?? defaultWidth, rectangle.Length ?? defaultLength));
				}
			}
			return rectangles;
		}
	}
}
