using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Services.Backend;
using Calnorex.Commons.Services.Gaming;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Game.Backend.Commands.Impl
{
    /// <summary>
    /// Asks the server for the client's data and hands what it answers to the backend service.
    /// The request tells the player's language and gaming stats; the result holds the server's
    /// "versioning".
    /// </summary>
    public abstract class SynchronizeCommand : OnlineCommand
    {
        private IBackendService BackendService { get; set; }
        private IGamingService GamingService { get; set; }
        private I18n I18n { get; set; }

        protected string Language
        {
            get { return I18n.Language; }
        }

        /// <summary>
        /// Null where no gaming network gives stats.
        /// </summary>
        protected GamingStats GamingStats
        {
            get { return GamingService == null ? null : GamingService.GetCachedStats(); }
        }

        protected override OperationResult ProcessResponse(JSONValue response)
        {
            BackendService.Synchronize(response.Obj.GetObject("data"));
            return new OperationResult(new Dictionary<string, object> { { "versioning", BackendService.GetVersioningData() } });
        }
    }
}
