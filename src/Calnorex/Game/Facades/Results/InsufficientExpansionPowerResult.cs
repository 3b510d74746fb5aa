/*
 * A can-do result whose Success is always false.
 */
using Calnorex.Commons.Facades.Results;

namespace Calnorex.Game.Facades.Results {
   public class InsufficientExpansionPowerResult : ICanDoItResult {
      public bool Success {
         get { return false; }
      }
   }
}
