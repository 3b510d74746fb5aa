/*
 * Loading task that reports progress as the fraction of processed zip entries and runs its update
 * step inside a SafeEnumerator wrapper, with both counters reset in SetUp.
 */
using System;
using System.Collections;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Services.Incidents;
using Calnorex.Commons.Services.Backend;

namespace Calnorex.Commons.Loading
{
	public partial class UpdateSettingsLoadingTask : BaseLoadingTask
	{
		public const string Filename="update.zip";
		protected bool running=false;
		protected int totalZipEntries;
		protected int countZipEntries;

		#region BaseLoadingTask implementation

		public UpdateSettingsLoadingTask (float weight=1f) : base(weight)
		{
		}

		public override bool RequiresContext {
			get {
				return true;
			}
		}

		IIncidentService IncidentService {get;set;}
		IBackendService BackendService {get;set;}

		/// <summary>
		/// Zeroes the counters so that a reused task reports progress starting from 0 again.
		/// </summary>
		public override void SetUp ()
		{
			totalZipEntries=0;
			countZipEntries=0;
		}

		public override IEnumerator Update ()
		{
			return new SafeEnumerator (SafeUpdate ());
		}
		#endregion

		#region BaseUpgradeTask implementation

		public override float Progress {
			get{
				if(IsCompleted)
					return 1f;
				// The totalZipEntries>0 guard avoids dividing by zero before the entry count is
				// known; for example, 3 of 12 entries gives 0.25.
				if(totalZipEntries>0)
					return ((float)countZipEntries)/totalZipEntries;
				return 0;
			}
		}

		#endregion


	}
}
