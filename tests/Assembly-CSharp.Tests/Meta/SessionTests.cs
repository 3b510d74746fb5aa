using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Notifications;
using Calnorex.Commons.Services.Notifications.Adapters;
using Calnorex.Commons.Services.Stats;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The game away and back, as the device pauses and resumes it in the town.
	/// </summary>
	public class SessionTests : CoreTest
	{
		private static int Coins
		{
			get { return Context.Instance.GetObject<IUserStatsService>("userStatsService").GetStats().GetStat<IStat>(StatUnit.Coins).Value; }
		}

		/// <summary>
		/// A new player's guide taps away, so that the popups queued show.
		/// </summary>
		private static void PlayToTheTown()
		{
			Combat.SquadCombatTests.PlayToTheTown();
			for (TutorialCharacterPopUp guide; (guide = Object.FindObjectOfType<TutorialCharacterPopUp>()) != null; EngineHost.Run(1f))
			{
				EngineHost.Tap(guide.gameObject);
			}
		}

		/// <summary>
		/// The starting world's come-back reward is given on the resume after more than a minute
		/// away, with its popup, which closes itself; not after a shorter pause, and once.
		/// </summary>
		[Fact]
		public void AResumeAfterMoreThanAMinuteAwayGivesTheComeBackRewardOnceWithItsPopup()
		{
			PlayToTheTown();
			PopupManager popups = Context.Instance.GetObject<PopupManager>("popupManager");
			EngineHost.Pause(30f);
			EngineHost.Run(1f);
			Assert.Equal(100, Coins);

			Context.Instance.GetObject<Calnorex.Game.Locale.GameI18n>("i18n").Language = "es";
			EngineHost.Pause(61f);
			EngineHost.Frame();
			Assert.Equal("CollectProductStatusPopup(Clone)", Assert.IsType<BuyProductStatusPopup>(popups.Current).name);
			Assert.Equal(150, Coins);
			EngineHost.Run(0.5f);
			Assert.Equal("Recibes 50 monedas por volver.", popups.Current.transform.Find("message").GetComponent<UILabel>().text);
			EngineHost.Run(3f);
			Assert.Null(popups.Current);

			EngineHost.Pause(61f);
			EngineHost.Run(1f);
			Assert.Equal(150, Coins);
			Assert.Null(popups.Current);
		}

		/// <summary>
		/// The device's notifications, scheduled as the game loads (and again as it goes away): the
		/// come-back reward's; all are cancelled when the game comes back.
		/// </summary>
		[Fact]
		public void TheNotificationsAreScheduledWhileAwayAndCancelledOnTheReturn()
		{
			PlayToTheTown();
			I18n texts = Context.Instance.GetObject<I18n>("i18n");
			var device = (FakeLocalNotificationAdapter)Context.Instance.GetObject<LocalNotificationService>("localNotificationService").Adapter;
			Assert.Single(device.Scheduled, notification => notification.Message == texts.GetText("Notification.ComeBack"));

			EngineHost.Pause(1f);
			Assert.Empty(device.Scheduled);
		}
	}
}
