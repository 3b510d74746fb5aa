/*
 * Exposes counter queries and changes by their integer code. Reads and the Can checks go straight
 * to the counter service and return its answer. Set, increment and decrement go through the
 * command service, which returns an OperationResult. A caller can therefore check with a Can
 * method before asking for the matching change.
 */
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Commands;
using Calnorex.Commons.Services.Counters;

namespace Calnorex.Commons.Facades.Counters
{
    public class CounterFacade : BaseFacade
    {
        public CounterFacade()
        {
            
        }

        protected ICounterService CounterService { get; set; }
        protected ICommandService CommandService { get; set; }

        public int GetValue(int code)
        {
            return CounterService.GetValue(code);
        }

        /// <summary>
        /// The nullable result is passed straight through from the service, null included.
        /// </summary>
        public int? GetMaxValue(int code)
        {
            return CounterService.GetMaxValue(code);
        }

        public bool CanSet(int code, int value)
        {
            return CounterService.CanSet(code, value);
        }

        public OperationResult SetCounter(int code, int value)
        {
            return CommandService.SetCounter(code, value);
        }

        /// <summary>
        /// Checks whether the counter may grow by a step of one.
        /// </summary>
        public bool CanIncrement(int code)
        {
            return CounterService.CanAdd(code, 1);
        }

        public OperationResult IncrementCounter(int code)
        {
            return CommandService.IncrementCounter(code);
        }

        /// <summary>
        /// Checks whether the counter may shrink by a step of one.
        /// </summary>
        public bool CanDecrement(int code)
        {
            return CounterService.CanSubtract(code, 1);
        }

        public OperationResult DecrementCounter(int code)
        {
            return CommandService.DecrementCounter(code);
        }
    }
}
