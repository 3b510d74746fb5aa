/*
 * Abstract loading task that reads the backend versioning data. When the data has a newer upgrade
 * version than the app's current one, it either downloads the upgrade inline and then reloads the
 * application, or hands the download to a coroutine runner to continue in the background.
 * Subclasses supply the reload and internet prompts. Progress is the fraction of processed zip
 * entries, and SetUp resets both counters.
 */
using System;
using System.Collections;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Services.Backend;
using Calnorex.Commons.Services.Incidents;
using Calnorex.Commons.Applications;
using Calnorex.Commons.Models.Backend;

namespace Calnorex.Commons.Loading
{
	public abstract partial class UpgradeSettingsLoadingTask : BaseLoadingTask
	{
		protected bool running=false;
		protected int totalZipEntries;
		protected int countZipEntries;

		public UpgradeSettingsLoadingTask (float weight=1f) : base(weight)
		{
		}

		public override bool RequiresContext {
			get {
				return true;
			}
		}

		protected IBackendService BackendService {get;set;}
		protected IIncidentService IncidentService {get;set;}
		protected ICoroutineRunner CoroutineRunner {get;set;}
		protected IApplicationManager ApplicationManager {get;set;}

		public override void SetUp ()
		{
			totalZipEntries=0;
			countZipEntries=0;
		}

		public override IEnumerator Update ()
		{
			return new SafeEnumerator (SafeUpdate ());
		}

		protected IEnumerator SafeUpdate ()
		{
			// If the running flag is set, the method logs and returns at once instead of starting
			// a second check.
			if (running) {
				log.Info ("Upgrade settings task already running");
				yield break;
			}
			VersioningData versioningData = BackendService.GetVersioningData ();

			Version upgradeVersion = versioningData == null ? null : versioningData.NewUpgradeVersion;
			bool force = versioningData != null?versioningData.ForceUpgradeDownload:false;
			// Null versioning data leaves upgradeVersion null, so nothing happens. Otherwise the
			// check uses Version ordering, so 2.1 counts as newer than 2.0.
			if (upgradeVersion != null && upgradeVersion > AppPrefs.ActualVersion) {
				if (force) {
					//Do upgrade settings to download the new upgrade
					IEnumerator e = UpgradeSettings (upgradeVersion, true);
					// Stepping the inner enumerator by hand passes its yielded values through this
					// coroutine, and the reload prompt does not appear until the upgrade finishes.
					while (e.MoveNext())
						yield return e.Current;

					bool ready=false;
					ShowReloadRequired (()=>{
						ready=true;
					});
					// Keeps yielding until the callback passed to ShowReloadRequired sets ready.
					while(!ready)
						yield return null;

					this.ApplicationManager.ReloadApplication(()=>{
						//Reset Model
						SettingsModel.Instance=null;
					});
				} else {
					//Download the new upgrade async
					this.CoroutineRunner.Execute (UpgradeSettings (upgradeVersion, false));
				}
			}			
		}

		#region BaseUpgradeTask implementation

		public override float Progress {
			get{
				if(IsCompleted)
					return 1f;
				if(totalZipEntries>0)
					return ((float)countZipEntries)/totalZipEntries;
				return 0;
			}
		}
	
		#endregion

		protected abstract void ShowReloadRequired(System.Action callback);
		protected abstract void ShowInternetRequired(System.Action callback);
	}
}
