using AssemblyCSharp.Tests.Core;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class ArenaTests : CoreTest
	{
		[Fact]
		public void TheArenaTappedInTheTownOfANewPlayerShowsThatTheArenaIsLocked()
		{
			SquadCombatTests.PlayToTheTown();

			EngineHost.Tap(GameObject.Find("ItemsRoot/Arena/Arena(Clone)/MainCollider"));
			EngineHost.Run(5f);

			GameObject popup = GameObject.Find("lockedFeaturesPopup(Clone)");
			Assert.Equal("Arena", popup.GetComponent<LockedFeaturesPopup>().Features);
			Assert.True(popup.activeInHierarchy);
		}
	}
}
