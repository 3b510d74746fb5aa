#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;

#endregion

namespace Calnorex.Game.Models.Capabilities.Producers
{
    /// <summary>
    /// Item settings "resourceProducer": the counters that give how much the item makes in a
    /// cycle and how long a cycle is, the amount it starts with, and the step of time it
    /// produces by.
    /// </summary>
    public class ProducerDefinition : IProducerDefinition
    {
        public ProducerDefinition(int productivityCounter, int periodCounter, int initialValue, TimeSpan stepTime)
        {
            ProductivityCounter = productivityCounter;
            PeriodCounter = periodCounter;
            InitialValue = initialValue;
            StepTime = stepTime;
        }

        public string Name
        {
            get { return "producer"; }
        }

        public int ProductivityCounter { get; private set; }

        public int PeriodCounter { get; private set; }

        public int InitialValue { get; private set; }

        public TimeSpan StepTime { get; private set; }

        public IDynamicCapability CreateCapability(int id, ItemDefinition definition, TilePosition position,
            Dictionary<string, object> info, params object[] extraInfo)
        {
            return new Producer(this, info);
        }
    }
}
