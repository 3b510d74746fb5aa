/*
 * Swaps in HTTP mocks for the VGN and backend base URLs when the test.skipServer switch is on. The
 * static done flag lets only the first Update of the process do this.
 */
using System.Collections;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.Utils.Web.Mocks;
using Calnorex.Game.Utils.Web.Mocks;

namespace Calnorex.Game.Loading
{
    public class MockHttpLoadingTask : BaseLoadingTask
	{
		#region Constructors

		public MockHttpLoadingTask(float weight = 1) : base(weight)
		{
			// A task created after an earlier one has run gets Weight 0.
			if(done)
			{
				Weight = 0;
			}
		}

		#endregion

		#region Class members

        /// <summary>
        /// The flag is static, so it is shared by every instance and outlives each task.
        /// </summary>
        protected static bool done = false;

		#endregion

		#region Implement ILoadingTask interface

		public override bool RequiresContext
		{
			get { return true; }
		}

		#endregion

		#region Internal methods

		[Inject]
		private ISwitchService SwitchService { get; set; }

		public override IEnumerator Update ()
		{
			if(done)
			{
				yield break;
			}
			else if(SwitchService.IsEnabled("test.skipServer"))
			{
				// Each base URL from ProfileSettings is mapped to its own mock factory. The
				// combined factory is then assigned to HttpFactory.MockFactory.
				var mockFactory = new HostHttpMockFactory();
				mockFactory.Add(ProfileSettings.VgnBaseUrl, new VgnHttpMockFactory());
				mockFactory.Add(ProfileSettings.BackendBaseUrl, new BackendHttpMockFactory());

				HttpFactory.MockFactory = mockFactory;
			}

			// The flag is set whether or not the switch was on, so only the first task to run
			// reads the switch.
			done = true;
		}

		#endregion
	}
}
