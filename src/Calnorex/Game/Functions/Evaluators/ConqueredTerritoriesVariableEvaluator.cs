/*
 * Answers variables that begin with "GC:CONQUERED_TERRITORIES" with the owned-territories counter,
 * and returns null for anything else.
 */
using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Services.Items;
using Calnorex.Game.Models.Counters;

namespace Calnorex.Game.Functions.Evaluators
{
    public class ConqueredTerritoriesVariableEvaluator : IVariableEvaluator
    {
        public const string Prefix = "GC:CONQUERED_TERRITORIES";

        private ICounterService CounterService
        {
            get;
            set;
        }

        public double? Eval(string variable, IOperationContext context)
        {
            // The prefix has no trailing separator, so any text after it still matches and reads
            // the same counter.
            if (variable.StartsWith(Prefix))
            {                
                return CounterService.GetValue(CounterCodes.OwnedTerritories);
            }

            return null;
        }
    }
}
