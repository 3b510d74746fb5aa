namespace Calnorex.Commons.Geometry
{
    /// <summary>
    /// An area of tiles from (x, y) to (x + width, y + height); y grows upwards, so Bottom is y
    /// and Top is y + height. Both edges belong to it.
    /// </summary>
    public class Rectangle
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public Rectangle(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public int Left { get { return x; } }
        public int Right { get { return x + width; } }
        public int Bottom { get { return y; } }
        public int Top { get { return y + height; } }

        public bool Contains(int px, int py)
        {
            return px >= Left && px <= Right && py >= Bottom && py <= Top;
        }

        /// <summary>
        /// True when other lies wholly inside this one, edges included.
        /// </summary>
        public bool Contains(Rectangle other)
        {
            return other.Left >= Left && other.Right <= Right && other.Bottom >= Bottom && other.Top <= Top;
        }
    }
}
