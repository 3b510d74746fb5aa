/*
 * Loads profile settings once per process. Update reads the current profile through NativeAccess
 * and stores it, forwards each step of parsing the files from GetFilenames, fills ProfileSettings,
 * then sets the static done flag.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Native;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Profiles.Parsers;

namespace Calnorex.Commons.Loading
{
	public abstract class ProfileLoadingTask : BaseLoadingTask
	{
		protected static bool done = false;	
		
		public ProfileLoadingTask(float weight = 1f) : base(weight)
		{
			// The flag is static, so instances created after a successful load add no weight to
			// container progress.
			if (done)
			{
				Weight = 0f;
			}
		}
		
		protected abstract IEnumerable<string> GetFilenames(Profile profile);
		
		public override IEnumerator Update()
		{
			if (done)
			{
				yield break;
			}
			NativeAccess native = new NativeAccess();
			Profile profile = native.CurrentProfile;
			ProfileSettings.CurrentProfile = profile;
			log.InfoFormat("Current profile is {0}", profile);
			
			ProfileParser parser = new ProfileParser(GetFilenames(profile));
			IEnumerator parseEnum = parser.Parse();
			while (parseEnum.MoveNext())
			{
				yield return parseEnum.Current;
			}
			parser.Data.Fill(typeof(ProfileSettings));
			done = true;
		}	
	}
}
