/*
 * Supplies the GridFactory base with the item indexes a game grid uses: by code, by name, by tag,
 * by view tag and by view type.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Capabilities.Indexes;
using Calnorex.Commons.Models.Grids.Factories;

namespace Calnorex.Game.Models.Grids.Factories
{

    public class GameGridFactory : GridFactory
    {

        public GameGridFactory()
        {

        }

        protected override IEnumerable<ICapability> GetCapabilities()
        {
            // This is an iterator, so each enumeration creates five new index instances in this
            // order.
            yield return new ItemsByCodeIndex();
            yield return new ItemsByNameIndex();
            yield return new ItemsByTagIndex();
            yield return new ItemsByViewTagIndex();
            yield return new ItemsByViewTypeIndex();
        }

    }

}
