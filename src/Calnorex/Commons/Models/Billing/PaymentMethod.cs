#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Billing
{
    /// <summary>
    /// How a product is paid: the device's own store (Native), a PIN, ...
    /// </summary>
    public class PaymentMethod
    {
        /// <summary>
        /// Must stay above the static instances: static fields initialise in text order.
        /// </summary>
        private static readonly Dictionary<string, PaymentMethod> register = new Dictionary<string, PaymentMethod>();

        public static readonly PaymentMethod Native = new PaymentMethod("native");
        public static readonly PaymentMethod GooglePlay = new PaymentMethod("googlePlay");
        public static readonly PaymentMethod Facebook = new PaymentMethod("facebook");
        public static readonly PaymentMethod FakeStore = new PaymentMethod("fakeStore");
        public static readonly PaymentMethod CalnorexPin = new PaymentMethod("calnorexPin");

        private PaymentMethod(string name)
        {
            Name = name;
            register.Add(name, this);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public static PaymentMethod GetByName(string name)
        {
            PaymentMethod method;
            return name != null && register.TryGetValue(name, out method) ? method : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
