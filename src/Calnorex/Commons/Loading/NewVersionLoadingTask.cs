/*
 * Detects version changes at two levels, first for the application and then for the user
 * preferences, each compared against the app's actual version. On an application change it logs,
 * saves an incident, deletes the updates directory and runs the AppNewVersion hook, then resets
 * the update version and records the played version. The user level follows the same pattern with
 * UserNewVersion.
 */
using System.Collections;
using System.IO;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Incidents;

namespace Calnorex.Commons.Loading {

    /// <summary>
    /// Comprueba si es la primera vez de juego 
    /// </summary>
    public class NewVersionLoadingTask : BaseLoadingTask {
        
        public NewVersionLoadingTask(float weight = 1f) : base(weight) {}
        
        public override bool RequiresContext { get { return true; } }
        
        [Inject] private IIncidentService IncidentService { get; set; }
        
        /// <summary>
        /// Comprueba si es la primera vez de juego
        /// </summary>
        public override IEnumerator Update() {
            // A null PlayedVersion, meaning no version has been recorded, is handled the same way
            // as an older one.
            if (AppPrefs.PlayedVersion == null || AppPrefs.PlayedVersion < AppPrefs.ActualVersion) {
                log.InfoFormat("Game updated from version {0} to {1}", AppPrefs.PlayedVersion, AppPrefs.ActualVersion);
                IncidentService.Save("game_new_version", "From version " + AppPrefs.PlayedVersion + " to " + AppPrefs.ActualVersion);

                // The updates directory is deleted recursively, along with its contents.
                if (Directory.Exists(ProfileSettings.UpdatesPath)) Directory.Delete(ProfileSettings.UpdatesPath, true);
                // The hook's values are passed up one at a time, so a subclass can spread its work
                // over several frames.
                var newVersionEnum = AppNewVersion();
                while (newVersionEnum.MoveNext()) yield return newVersionEnum.Current;

                //Y actualizamos la versión mínima disponible y la dejamos en la versión actual
                AppPrefs.UpdateVersion = 0;
                // The played version is stored only after the hook has run to completion.
                AppPrefs.PlayedVersion = AppPrefs.ActualVersion;
            }

            // This is checked separately from the app-level block, so user preferences that lag
            // behind still trigger UserNewVersion even when the app itself was already up to date.
            if (UserPrefs.PlayedVersion == null || UserPrefs.PlayedVersion < AppPrefs.ActualVersion) {
                log.InfoFormat("User playing version {1} for first time. Last played version was {0}", UserPrefs.PlayedVersion, AppPrefs.ActualVersion);
                IncidentService.Save("user_new_version", "From version " + UserPrefs.PlayedVersion + " to " + AppPrefs.ActualVersion);

                var newVersionEnum = UserNewVersion();
                while (newVersionEnum.MoveNext()) yield return newVersionEnum.Current;

                UserPrefs.PlayedVersion = AppPrefs.ActualVersion;
            }
        }
        
        /// <summary>
        /// By default this hook yields nothing and does no work; subclasses add version-migration
        /// steps here.
        /// </summary>
        protected virtual IEnumerator AppNewVersion() {
            yield break;
        }

        protected virtual IEnumerator UserNewVersion() {
            yield break;
        }
        
    }
    
}
