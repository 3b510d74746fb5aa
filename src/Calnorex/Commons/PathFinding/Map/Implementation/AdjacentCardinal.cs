/*
 * Eight compass directions, clockwise from N at zero through NW at seven.
 */
namespace Calnorex.Commons.PathFinding.Map.Implementation
{
    public enum AdjacentCardinal
    {
        N = 0,
        NE ,
        E ,
        SE ,
        S ,
        SW ,
        W ,
        NW 
    } 
}
