/*
 * Holds a weighted value range for one resource code, with Min, Max and Weight fixed at
 * construction.
 */
namespace Calnorex.Game.Models.Maps.Definitions
{
    public class ResourceConstraint
    {
        public ResourceConstraint(int code, int weight, int min, int max)
        {
            Code = code;
            Weight = weight;
            Min = min;
            Max = max;
        }

        public int Code { get; private set; }
        public int Weight { get; private set; }
        public int Min { get; private set; }
        public int Max { get; private set; }
    }
}
