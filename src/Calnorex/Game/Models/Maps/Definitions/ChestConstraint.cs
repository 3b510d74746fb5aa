/*
 * Builds a weighted table of resource constraints: each resource is stored under the running total
 * weight at the moment it is added, and lookups by index go to the range dictionary.
 */
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Tasks.Definitions;

namespace Calnorex.Game.Models.Maps.Definitions
{
    public class ChestConstraint
    {
        public const int ResourcesAmount = 3;
        private RangeDictionary<int, ResourceConstraint> resources = new RangeDictionary<int,ResourceConstraint>(true);

        public ChestConstraint()
        {
	        this.TotalWeight = 0;
        }

        public int TotalWeight { get; private set; }

        public void AddResource(ResourceConstraint resource)
        {
	        // Adding weights 5 and then 3 stores keys 0 and 5 and leaves TotalWeight at 8.
	        this.resources.Add(this.TotalWeight, resource);
	        this.TotalWeight += resource.Weight;
        }

        public ResourceConstraint GetResource(int index)
        {
            return this.resources.Get(index);
        }
    }
}
