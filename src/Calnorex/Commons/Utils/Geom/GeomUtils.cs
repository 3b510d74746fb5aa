using UnityEngine;
using Calnorex.Commons.Geometry;

namespace Calnorex.Commons.Utils.Geom
{
    /// <summary>
    /// The ground of a grid is the x-z plane: tile (x, y) starts at world (x * width, 0, y * length).
    /// </summary>
    public static class GeomUtils
    {
        /// <summary>
        /// The tile of a grid of unit tiles that holds a world position.
        /// </summary>
        public static Index2 UnitsToIndex(Vector3 position)
        {
            return new Index2(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.z));
        }

        public static Vector3 TileToPosition(int x, int y, float tileWidth, float tileLength)
        {
            return new Vector3(x * tileWidth, 0f, y * tileLength);
        }

        /// <summary>
        /// Moves x and z to the nearest multiple of the step's x and z; the height stays.
        /// </summary>
        public static Vector3 Snap(Vector3 position, Vector3 step)
        {
            return new Vector3(Mathf.Round(position.x / step.x) * step.x, position.y, Mathf.Round(position.z / step.z) * step.z);
        }
    }
}
