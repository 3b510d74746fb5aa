/*
 * An immutable square combat area, given by a grid origin and a side length.
 */
using Calnorex.Commons.Geometry;

public class CombatZone
{
    public CombatZone(Index2 position, int size)
    {
        Position = position;
        Size = size;
    }

    public Index2 Position { get; private set; }

    public int Size { get; private set; }
}
