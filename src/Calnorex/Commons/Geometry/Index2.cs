/*
 * A mutable pair of integer tile coordinates. ToString prints, for example, "(3, 5)". Zero is a
 * shared readonly value that is copied on use, as structs are.
 */
namespace Calnorex.Commons.Geometry
{
    /// <summary>
    /// A tile index on a grid.
    /// </summary>
    public struct Index2
    {
        public static readonly Index2 Zero = new Index2(0, 0);

        public int x;
        public int y;

        public Index2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", x, y);
        }
    }
}
