/*
 * Simple pair of a stat name and its raw string value, both set once in the constructor.
 */
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Models.Ships.Definitions
{
	public class ShipViewUpgradeStatDefinition
    {
        public ShipViewUpgradeStatDefinition(string name, string value)
		{
			this.Name = name;
			this.Value = value;
		}
		
		public string Name { get; private set; }
		public string Value { get; private set; }
        
      
    }
}
