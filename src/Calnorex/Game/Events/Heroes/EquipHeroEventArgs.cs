/*
 * Event named FIT_UP_HERO carrying the hero's equipment ids as a sequence, which is kept as passed
 * and not enumerated here.
 */
using System.Collections.Generic;
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Heroes
{
    public class EquipHeroEventArgs : BasicEventArgs
    {
        public EquipHeroEventArgs(IEnumerable<int> equipment)
        {
            Equipment = equipment;
        }

        public override string Name { get { return "FIT_UP_HERO"; } }

        public IEnumerable<int> Equipment { get; private set; }
    }
}
