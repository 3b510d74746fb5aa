/*
 * Applies the quality level named in the profile settings, once per process. A static flag shared
 * across instances makes later instances finish at once with zero weight.
 */
using System;
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Loading {
    
    /// <summary>
    /// Carga el nivel actual de calidad que permite el dispositivo y asigna el nuevo
    /// </summary>
    public class QualityLoadingTask : BaseLoadingTask {
        
        protected static bool done;
        
        /// <summary>
        /// Setting zero weight keeps a task that will do nothing from counting toward loading
        /// progress.
        /// </summary>
        public QualityLoadingTask(float weight = 1f) : base(weight) {
            if (done) Weight = 0;
        }
        
#pragma warning disable 0168
		public override IEnumerator Update()
#pragma warning restore 0168
        {
            if (done) yield break;

            // With no configured name, the current level is kept and only logged.
            if (string.IsNullOrEmpty(ProfileSettings.Quality)) {
                log.DebugFormat("Using default quality: {0}", QualitySettings.names[QualitySettings.GetQualityLevel()]);
            } else {
                // The name match ignores case, so a setting of "high" selects a level named
                // "High".
                var idx = Array.FindIndex(QualitySettings.names, t => t.Equals(ProfileSettings.Quality, StringComparison.OrdinalIgnoreCase));
                if (idx >= 0) {
                    log.DebugFormat("Setting quailty level to: {0}", QualitySettings.names[idx]);
                    QualitySettings.SetQualityLevel(idx);
                } else {
                    // An unknown name is reported together with the available names, and the
                    // current level stays unchanged.
                    log.ErrorFormat("Cannot find quality level {0} in: {1}. Using default value: {2}", ProfileSettings.Quality, string.Join(",", QualitySettings.names), QualitySettings.names[QualitySettings.GetQualityLevel()]);
                }
            }
            
            // Set on every path that reaches here, including the error path.
            done = true;
        }
        
    }
    
}
