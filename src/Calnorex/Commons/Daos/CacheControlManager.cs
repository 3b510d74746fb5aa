/*
 * Clears every registered cache at once. OnApplicationReload has an event-handler signature so
 * that a reload event can trigger ClearCaches. CacheControls must be assigned first.
 */
using System;
using System.Collections.Generic;
namespace Calnorex.Commons.Daos
{
    public class CacheControlManager {
        protected List<ICacheControl> CacheControls { get; set; }

        public void ClearCaches() {
            foreach (var cacheControl in CacheControls) {
                cacheControl.ClearCache();
            }
        }
        
        public void OnApplicationReload(object sender, EventArgs args) {
            ClearCaches();
        }
    }
}
