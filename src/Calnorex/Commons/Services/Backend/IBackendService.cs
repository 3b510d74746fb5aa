using System;
using Calnorex.Commons.Models.Backend;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Services.Backend
{
    /// <summary>
    /// Syncing with the backend and ordering of requests.
    /// </summary>
    public interface IBackendService
    {
        /// <summary>
        /// Retrieves the versioning data from backend.
        /// </summary>
        VersioningData GetVersioningData();

        /// <summary>
        /// Merges the provided version into current version.
        /// This action also sends changes into Save service.
        /// </summary>
        /// <param name="serverData">Version to merge.</param>
        bool Synchronize(JSONObject serverData);

        ///<summary>
        /// Executes an action when there is no pending request to be sent to the backend 
        /// or enqueues the action if there is an ongoing request.
        ///</summary>
        void ExecuteWhenIdle(Action action);
    }

    /// <summary>
    /// Set of named server flags; SetFlags replaces the whole set.
    /// </summary>
    public interface IFlagService
    {
        bool Contains(string flag);
        void SetFlags(System.Collections.Generic.HashSet<string> flags);
    }
}
