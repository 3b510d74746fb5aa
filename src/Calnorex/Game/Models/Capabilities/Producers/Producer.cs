/*
 * Holds a producer's undelivered output for one item. The value is read from the item's info
 * dictionary at construction and copied onto another item's producer on transfer.
 */
#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;

#endregion

namespace Calnorex.Game.Models.Capabilities.Producers
{
    /// <summary>
    /// What one producer has made and not handed over yet ("remainder" in the item's info).
    /// </summary>
    public class Producer : IProducer
    {
        public const string RemainderKey = "remainder";

        public Producer(IProducerDefinition definition, Dictionary<string, object> info)
        {
            Definition = definition;
            object value;
            // Uses info["remainder"] converted to int when it is present and non-null, else the
            // definition's InitialValue; a null info gives InitialValue, and {"remainder": 5L}
            // gives 5.
            Remainder = info != null && info.TryGetValue(RemainderKey, out value) && value != null
                ? Convert.ToInt32(value)
                : definition.InitialValue;
        }

        public string Name
        {
            get { return "producer"; }
        }

        public IProducerDefinition Definition { get; private set; }

        public int Remainder { get; set; }

        public void TransferTo(ICapable capable)
        {
            // If the target has no producer capability, nothing is copied.
            IProducer other = capable.GetCapability<IProducer>();
            if (other != null)
            {
                other.Remainder = Remainder;
            }
        }
    }
}
