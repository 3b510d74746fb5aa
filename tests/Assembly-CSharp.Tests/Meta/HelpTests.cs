using System.Linq;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Settings.Parsers;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The contextual help and the locked-feature promo, made from their prefab files by the game's
	/// popup manager on its context and task scripts.
	/// </summary>
	public class HelpTests : CoreTest
	{
		/// <summary>
		/// The summon balls' shop gets its help button; a press shows the shop's help over it, and
		/// closing the help goes back to the shop. A locked feature's promo shows the feature and the
		/// territories conquered of those it asks for, its points, and hides the bullets left empty.
		/// </summary>
		[Fact]
		public void TheShopsHelpOpensOverItAndALockedFeaturesPromoShowsItsTexts()
		{
			SettingsModel.Instance = new SettingsModel();
			var steps = new GameTaskSettingsParser().Parse(new ParserContext());
			while (steps.MoveNext())
			{
			}
			Context context = Load("<context>" +
				"<object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>" +
				"<object id='taskManager' class='Calnorex.Commons.Tasks.TaskManager'/>" +
				"<object id='taskConfiguredManager' class='Calnorex.Commons.Tasks.TaskConfiguredManager'/>" +
				"<object id='i18n' class='Calnorex.Game.Locale.GameI18n'/>" +
				"<object id='coroutineRunner' class='CoroutineRunner'/>" +
				"<object id='uiManager' class='Calnorex.Game.UI.UIManager'/>" +
				"<object id='actorsUpdater' class='ActorsUpdater'/>" +
				"<object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>" +
				"<object id='worldSwitcher' class='WorldSwitcher'/>" +
				"<object id='popupManager' class='Calnorex.Game.Popups.GamePopupManager'/>" +
				"<object id='tutorialUIInteractionController' class='TutorialUIInteractionController'/>" +
				"</context>");
			GameObject root = EngineHost.MakePlaceholder("UI Root", typeof(UIRoot), typeof(LayerManager));
			GameObject camera = root.transform.Find("Camera").gameObject;
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			camera.tag = "NGUI2D";
			EngineHost.Frame();
			PopupManager popups = context.GetObject<PopupManager>("popupManager");

			SummonBallsPopup shop = popups.Create<SummonBallsPopup>("SummonBalls/SummonBallsPopup");
			popups.Show(shop);
			EngineHost.Run(1f);
			Assert.Same(shop, popups.Current);
			Transform help = shop.transform.Cast<Transform>().Single(child => child.name == "HelpButton(Clone)");

			EngineHost.Tap(help.gameObject);
			EngineHost.Run(1f);
			Assert.Equal("helpPopup", popups.Current.PopUpName);
			Assert.Equal("Summon balls", popups.Current.transform.Find("title").GetComponent<UILabel>().text);
			Assert.StartsWith("Buy a summon ball to call new warriors", popups.Current.transform.Find("text").GetComponent<UILabel>().text);

			popups.Current.Close();
			EngineHost.Run(2f);
			Assert.Same(shop, popups.Current);
			shop.Close();
			EngineHost.Run(2f);
			Assert.Null(popups.Current);
			LockedFeaturesPopup promo = popups.Create<LockedFeaturesPopup>("lockedFeaturesPopup");
			promo.Features = "SummonBalls";
			promo.SetReplaceValue("Total", 3);
			promo.SetReplaceValue("Current", 1);
			popups.Show(promo);
			EngineHost.Run(1f);
			Assert.Same(promo, popups.Current);
			Assert.Equal("UI.Popup.LockedFeatures", promo.GetComponent<LocaleFiller>().localeGroupId);
			Assert.Equal("Summon balls", promo.transform.Find("title").GetComponent<UILabel>().text);
			Assert.Equal("Conquer 3 territories to open the summon ball shrine. You have 1/3.", promo.transform.Find("message").GetComponent<UILabel>().text);
			// Its two points show; the third and fourth, left empty, hide.
			Assert.Equal("Summon new warriors for your army", promo.bullet1Txt.text);
			Assert.True(promo.bullet2Txt.transform.parent.gameObject.activeSelf);
			Assert.False(promo.bullet3Txt.transform.parent.gameObject.activeSelf);
		}
	}
}
