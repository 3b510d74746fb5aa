#region

using System.Collections.Generic;
using Calnorex.Commons.Geometry;

#endregion

namespace Calnorex.Commons.Models.Grids
{
    /// <summary>
    /// The part of a grid that can be used: the rectangles of its shape, placed at an offset.
    /// Expansions add rectangles.
    /// </summary>
    public class GridArea
    {
        public GridArea(Index2 offset, IEnumerable<Rectangle> rectangles)
        {
            Offset = offset;
            Shape = new GridShape(rectangles);
        }

        public Index2 Offset { get; private set; }

        public GridShape Shape { get; private set; }

        public bool Contains(int x, int y)
        {
            return Shape.Contains(x - Offset.x, y - Offset.y);
        }
    }

    /// <summary>
    /// A union of rectangles of tiles; a rectangle of width w covers the tiles x to x + w - 1.
    /// </summary>
    public class GridShape
    {
        private readonly List<Rectangle> rectangles;

        public GridShape(IEnumerable<Rectangle> rectangles)
        {
            this.rectangles = new List<Rectangle>(rectangles);
        }

        public IList<Rectangle> Rectangles
        {
            get { return rectangles; }
        }

        /// <summary>
        /// The smallest rectangle holding every rectangle of the shape.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                if (rectangles.Count == 0)
                {
                    return new Rectangle(0, 0, 0, 0);
                }
                int left = int.MaxValue, bottom = int.MaxValue, right = int.MinValue, top = int.MinValue;
                foreach (Rectangle rectangle in rectangles)
                {
                    left = System.Math.Min(left, rectangle.Left);
                    bottom = System.Math.Min(bottom, rectangle.Bottom);
                    right = System.Math.Max(right, rectangle.Right);
                    top = System.Math.Max(top, rectangle.Top);
                }
                return new Rectangle(left, bottom, right - left, top - bottom);
            }
        }

        public void Add(Rectangle rectangle)
        {
            rectangles.Add(rectangle);
        }

        public bool Contains(int x, int y)
        {
            foreach (Rectangle rectangle in rectangles)
            {
                if (x >= rectangle.Left && x < rectangle.Right && y >= rectangle.Bottom && y < rectangle.Top)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
