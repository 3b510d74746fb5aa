#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Commerce;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Commerce
{
    /// <summary>
    /// The ways something can be bought, by name.
    /// </summary>
    public class Buyable : IBuyable
    {
        private readonly Dictionary<string, BuyMethod> buyMethods = new Dictionary<string, BuyMethod>();

        public string Name
        {
            get { return "buyable"; }
        }

        /// <summary>
        /// A method of a name already there takes its place.
        /// </summary>
        public void AddBuyMethod(BuyMethod buyMethod)
        {
            buyMethods[buyMethod.Name] = buyMethod;
        }

        public bool HasBuyMethod(string name)
        {
            return name != null && buyMethods.ContainsKey(name);
        }

        /// <summary>
        /// Null for a method it does not have.
        /// </summary>
        public BuyMethod GetBuyMethod(string name)
        {
            BuyMethod buyMethod;
            return name != null && buyMethods.TryGetValue(name, out buyMethod) ? buyMethod : null;
        }
    }
}
