namespace Calnorex.Commons.Geometry
{
    /// <summary>
    /// The size of a grid in tiles.
    /// </summary>
    public class Dimension
    {
        public Dimension(int width, int length)
        {
            Width = width;
            Length = length;
        }

        public int Width { get; private set; }
        public int Length { get; private set; }
    }
}
