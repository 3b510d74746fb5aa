/*
 * Lists the environment files to load for a profile: a shared file, then a profile-specific one.
 */
using System.Collections.Generic;

using Calnorex.Commons.Loading;
using Calnorex.Commons.Profiles;

namespace Calnorex.Game.Loading
{
	public class GameProfileLoadingTask: ProfileLoadingTask
	{
		#region Constructors
		public GameProfileLoadingTask(float weight = 1.0f)
			: base(weight)
		{ }
		#endregion

		#region Methods overrides ProfileLoadingTask
		protected override IEnumerable<string> GetFilenames(Profile profile)
		{
			yield return "Data/env/project-common";
			// For example, a profile whose ToString gives "Dev" yields "Data/env/project-dev",
			// always after project-common.
			yield return "Data/env/project-" + profile.ToString().ToLower();
		}
		#endregion
	}
}
