/*
 * A producer capability and its definition. The definition gives two counters, an initial value
 * and a StepTime. IProducer carries a settable Remainder and is also ITransferable.
 */
using Calnorex.Commons.Models.Capabilities;

namespace Calnorex.Game.Models.Capabilities.Producers
{
	public interface IProducer : ICapability, IDynamicCapability, ITransferable
	{
		IProducerDefinition Definition { get; }

		int Remainder { get; set; }
	}

	public interface IProducerDefinition : ICapability, IDynamicCapabilityFactory
	{
		int ProductivityCounter { get; }

		int PeriodCounter { get; }

		int InitialValue { get; }

		System.TimeSpan StepTime { get; }
	}
}
