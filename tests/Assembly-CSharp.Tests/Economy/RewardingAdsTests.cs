/*
 * Checks rewarding video ads against a small context of two ad services, each with only the
 * editor's fake adapter. Without the profile switch nothing is offered, and a show ends at once
 * with no reward. With the switch on, the fake first loads a video over engine time, then plays it
 * and reports it watched.
 */
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Ads;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Threading;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Economy
{
	public class RewardingAdsTests : CoreTest
	{
		private const string Definitions = @"<context>
  <object id='coroutineRunner' class='CoroutineRunner'/>
  <object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>
  <object id='rewardingAdsService' class='Calnorex.Commons.Services.Ads.RewardingAdsService'>
    <property name='Adapters'><list><object class='Calnorex.Commons.Services.Ads.Adapters.EditorRewardingAdsAdapter'/></list></property>
  </object>
  <object id='editorAdsService' class='Calnorex.Commons.Services.Ads.RewardingAdsService'>
    <property name='Adapters'><list><object class='Calnorex.Commons.Services.Ads.Adapters.EditorRewardingAdsAdapter'/></list></property>
  </object>
</context>";

		[Fact]
		public void VideosAreAvailableOnlyThroughTheGamesEditorFakeWhenTheGamePicksIt()
		{
			Context context = Load(Definitions);

			// No network is on: no video, and showing one gives nothing.
			var ads = context.GetObject<RewardingAdsService>("rewardingAdsService");
			Assert.False(ads.IsAvailable());
			// With nothing available, Show hands back a result that is already done with Data
			// false, so a caller need not wait on it.
			AsyncResult<bool> none = ads.Show();
			Assert.True(none.IsDone);
			Assert.False(none.Data);

			// The editor's fake, switched on by the profile, fetches a video and plays it to its end.
			string[] switches = ProfileSettings.Switches;
			// ProfileSettings.Switches is static, so the old value is saved above and put back in
			// the finally block; otherwise the switch would stay on for later tests.
			ProfileSettings.Switches = new[] { "rewardingAds.adapters.editor" };
			try
			{
				PlayEditorVideo(context.GetObject<RewardingAdsService>("editorAdsService"));
			}
			finally
			{
				ProfileSettings.Switches = switches;
			}
		}

		private static void PlayEditorVideo(RewardingAdsService editor)
		{
			Assert.False(editor.IsAvailable());
			// Right after creation no video is ready; three seconds of engine time are enough for
			// the fake to have one.
			EngineHost.Run(3f);
			Assert.True(editor.IsAvailable());
			AsyncResult<bool> shown = editor.Show();
			EngineHost.Run(6f);
			Assert.True(shown.Data);
		}
	}
}
