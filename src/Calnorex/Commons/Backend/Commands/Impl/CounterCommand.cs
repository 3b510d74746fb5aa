/*
 * Changes a counter through the counter service, either setting it outright or adding to it, and
 * builds the matching set or add message for the server.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Sets a counter to a value, or adds the value to it (a negative one takes it away).
    /// </summary>
    public class CounterCommand : DeferredCommand
    {
        private ICounterService CounterService { get; set; }

        [Parameter]
        public int Code { get; set; }

        [Parameter]
        public int Value { get; set; }

        [Parameter]
        public bool Add { get; set; }

        public override OperationResult Execute()
        {
            if (!Add)
            {
                CounterService.Set(Code, Value);
            }
            else if (Value < 0)
            {
                // With Add, a negative Value lowers the counter by its size: Value -5 calls
                // Subtract(Code, 5). Zero and positive values go to Add.
                CounterService.Subtract(Code, -Value);
            }
            else
            {
                CounterService.Add(Code, Value);
            }
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            body.Add("code", Code);
            // The value is sent signed, so the -5 case reaches the server as an add of -5; there
            // is no separate subtract command.
            body.Add("value", Value);
            return new DeferredCommandMessage(Add ? "com.calnorex.game.flex.command.counter.AddCounterRemoteCommand" : "com.calnorex.game.flex.command.counter.SetCounterRemoteCommand", body);
        }
    }
}
