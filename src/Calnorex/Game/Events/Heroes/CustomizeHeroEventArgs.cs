/*
 * Event named CUSTOMIZE_HERO that carries the hero customization; the value is set once in the
 * constructor and is read-only afterwards.
 */
using Calnorex.Commons.Events;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Events.Heroes
{
    public class CustomizeHeroEventArgs : BasicEventArgs
    {
        public CustomizeHeroEventArgs(CustomizationInfo customization )
        {
            Customization = customization;
        }

        public override string Name { get { return "CUSTOMIZE_HERO"; } }
        public CustomizationInfo Customization { get; private set; }
    }
}
