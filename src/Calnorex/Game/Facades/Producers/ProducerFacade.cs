using Calnorex.Commons.Facades;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.Producers;

namespace Calnorex.Game.Facades.Producers
{
    public class ProducerFacade : BaseFacade
    {
        [Inject]
        private IProducerService ProducerService { get; set; }

        [Inject]
        private IGameCommandService CommandService { get; set; }

        public void CollectResource(int code)
        {
            this.CommandService.CollectResource(code);
        }

        /// <summary>
        /// Gets the capacity of the producer.
        /// </summary>
        /// <param name="code">The producer item code.</param>
        /// <returns></returns>
        public int GetCapacity(int code)
        {
            return this.ProducerService.GetCapacity(code);
        }

        /// <summary>
        /// Gets the produced ammount of resource accumulated in the producer.
        /// </summary>
        /// <param name="code">The producer item code model.</param>
        /// <returns></returns>
        public int GetProduced(int code)
        {
            return this.ProducerService.GetProduced(code);
        }

        /// <summary>
        /// Gets the resource productivity of the producer.
        /// </summary>
        /// <param name="code">The producer item code.</param>
        /// <returns></returns>
        public int GetProductivity(int code)
        {
            return this.ProducerService.GetProductivity(code);
        }

        /// <summary>
        /// Gets the remainer that the producer can produce until it reaches it capacity.
        /// </summary>
        /// <param name="code">The producer item code.</param>
        /// <returns></returns>
        public int GetRemainer(int code)
        {
            return this.ProducerService.GetRemainer(code);
        }

        /// <summary>
        /// A producer is ready only when it produces something, has at least one productivity's
        /// worth stored, and has a capacity above zero.
        /// </summary>
        public bool IsProducerReady(int code)
        {
            int productivity = this.GetProductivity(code);
            // Zero productivity returns false early, so a producer that is idle is never ready
            // even if it holds stock.
            return productivity > 0 && this.GetProduced(code) >= productivity && this.GetCapacity(code) > 0;
        }

        /// <summary>
        /// A producer is full when it can produce nothing more before it is collected.
        /// </summary>
        public bool IsProducerFull(int code)
        {
            return this.GetCapacity(code) > 0 && this.GetRemainer(code) <= 0;
        }
    }
}
