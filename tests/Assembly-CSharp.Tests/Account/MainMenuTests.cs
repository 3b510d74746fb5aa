using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Web.Mocks;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Facades.Authentication;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static AssemblyCSharp.Tests.Combat.SquadCombatTests;

namespace AssemblyCSharp.Tests.Account
{
	/// <summary>
	/// The account's jobs as the player reaches them: the game started as the player starts it, to
	/// the main menu and on to the town's settings popup, clicked where a tap clicks.
	/// </summary>
	public class MainMenuTests : CoreTest
	{
		/// <summary>
		/// From the menu: Play, and the town's settings popup opened from its HUD.
		/// </summary>
		private static SettingsPopup OpenTheSettings()
		{
			GameObject.Find("UI Root/MainMenu/btnPlay").SendMessage("OnClick");
			EngineHost.Run(30f);
			GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/topRightAnchor/btnSettings").SendMessage("OnClick");
			EngineHost.Run(1f);
			return Assert.IsType<SettingsPopup>(Popups.Current);
		}

		private static PopupManager Popups
		{
			get { return Context.Instance.GetObject<PopupManager>("popupManager"); }
		}

		/// <summary>
		/// The text of the label at that path under the popup.
		/// </summary>
		private static string Text(Component popup, string label)
		{
			return popup.transform.Find(label).GetComponent<UILabel>().text;
		}

		[Fact]
		public void TheMenusSoundAndMusicTogglesMuteAndKeepTheMute()
		{
			LoadTheMainMenu();
			var sounds = Context.Instance.GetObject<SoundManager>();
			Assert.False(sounds.SoundsMuted);

			// The click a tap delivers: the toggle switches, then the button calls the menu.
			GameObject.Find("UI Root/MainMenu/Right/btnSound").SendMessage("OnClick");
			GameObject.Find("UI Root/MainMenu/Right/btnMusic").SendMessage("OnClick");

			Assert.True(sounds.SoundsMuted && UserPrefs.SoundMuted);
			Assert.True(sounds.MusicsMuted && UserPrefs.MusicMuted);
		}

		/// <summary>
		/// Spanish chosen in the menu's language list: its flag on the menu, and the guide greets the
		/// new player in Spanish (no key shows).
		/// </summary>
		[Fact]
		public void ASpanishFlagTappedInTheMenusLanguageListChangesTheMenusFlagAndTheGuideSpeaksSpanish()
		{
			LoadTheMainMenu();
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/Right/btnLanguage"));
			EngineHost.Run(1f);
			// The second flag of the list, Spanish: its root is the button.
			EngineHost.Tap(Popups.Current.transform.Find("holder").GetChild(1).gameObject);
			EngineHost.Run(1f);

			Assert.Equal("es", AppPrefs.Language);
			Assert.Equal("flag_es", GameObject.Find("UI Root/MainMenu/Right/btnLanguage/flagPanel/flag").GetComponent<UISprite>().spriteName);
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);
			Assert.Equal("¡Bienvenido, mi señor! Esta ciudad es tuya para reconstruirla.", GameObject.Find("TutorialCharacterPopUp(Clone)/text").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TheBackKeyAsksToQuitAndOnlyTheConfirmationQuits()
		{
			LoadTheMainMenu();

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Run(0.5f);
			Popup popup = Popups.Current;
			Assert.IsType<GenericConfirmationPopup>(popup);
			Assert.Equal("Do you want to quit the game?", Text(popup, "message"));
			Assert.Equal("Accept", Text(popup, "btConfirmation/btnAccept/_label"));
			// The back key again goes to the confirmation, which it closes; it asks no second time.
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Run(0.5f);
			Assert.Null(Popups.Current);
			Assert.False(Popups.HasQueuedPopups);

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Run(0.5f);
			popup = Popups.Current;
			popup.transform.Find("btConfirmation/btnCancel").SendMessage("OnClick");
			EngineHost.Frame();
			Assert.False(EngineHost.QuitRequested);

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Run(0.5f);
			Popups.Current.transform.Find("btConfirmation/btnAccept").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.True(EngineHost.QuitRequested);
		}

		/// <summary>
		/// A new player's guide waits for the town's welcome: none behind the menu, it talks in the town,
		/// and once its three messages are tapped the next tutorial waits for its own welcome (not the
		/// settings opening).
		/// </summary>
		[Fact]
		public void ANewPlayersGuideTalksInTheTownOnlyOnItsWelcome()
		{
			LoadTheMainMenu();
			Assert.Null(GameObject.Find("TutorialCharacterPopUp(Clone)"));

			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);
			for (int i = 0; i < 3; i++)
			{
				EngineHost.Tap(GameObject.Find("TutorialCharacterPopUp(Clone)/blocker"));
				EngineHost.Run(2f);
			}
			Assert.Null(GameObject.Find("TutorialCharacterPopUp(Clone)"));
			GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/topRightAnchor/btnSettings").SendMessage("OnClick");
			EngineHost.Run(2f);
			Assert.IsType<SettingsPopup>(Popups.Current);
			Assert.Null(GameObject.Find("TutorialCharacterPopUp(Clone)"));
		}

		[Fact]
		public void InTheTownTheBackKeyAsksToQuitOnce()
		{
			PlayToTheTown();
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Run(0.5f);
			Assert.Single(Object.FindObjectsOfType<GenericConfirmationPopup>());
		}

		[Fact]
		public void SigningInFromTheMenuOrTheSettingsAnswersNotSignedInAndThePlayerStaysAGuest()
		{
			LoadTheMainMenu();
			GameObject.Find("UI Root/MainMenu/Bottom/btnSocial").SendMessage("OnClick");
			EngineHost.Run(1f);
			const string noServer = "The game server can't be reached right now. Please try again.";
			Assert.Equal(noServer, Text(Popups.Current, "message"));
			Popups.Current.transform.Find("btnClose").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.True(GameObject.Find("UI Root/MainMenu/Bottom/btnSocial").activeSelf);
			Assert.False(GameObject.Find("UI Root/MainMenu").transform.Find("Bottom/btnLogOut").gameObject.activeSelf);

			SettingsPopup settings = OpenTheSettings();
			settings.transform.Find("btnFacebook").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.Equal(noServer, Text(Assert.IsType<GenericConfirmationPopup>(Popups.Current), "message"));
			Assert.Equal(SocialNetwork.Anonymous, Context.Instance.GetObject<GameAuthenticationFacade>().GetCurrentSocialNetwork());
		}

		[Fact]
		public void APlayerSignedInFromTheMenuSignsOutThereAndGoesOnAsTheGuest()
		{
			LoadTheMainMenu();
			Context.Instance.GetObject<SocialService>("socialService").FacebookAdapter = new SignInTests.SignedIn();
			Transform bottom = GameObject.Find("UI Root/MainMenu/Bottom").transform;
			GameAuthenticationFacade authentication = Context.Instance.GetObject<GameAuthenticationFacade>();

			// The game asks the player to confirm the account the network names.
			bottom.Find("btnSocial").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.IsType<ConfirmUserPopup>(Popups.Current).transform.Find("btnConfirm").SendMessage("OnClick");
			EngineHost.Run(2f);
			Assert.Equal(SocialNetwork.Facebook, authentication.GetCurrentSocialNetwork());
			Assert.False(bottom.Find("btnSocial").gameObject.activeSelf);

			bottom.Find("btnLogOut").SendMessage("OnClick");
			EngineHost.Run(1f);
			Popups.Current.transform.Find("btConfirmation/btnAccept").SendMessage("OnClick");
			EngineHost.Run(2f);
			Assert.Equal(SocialNetwork.Anonymous, authentication.GetCurrentSocialNetwork());
			Assert.True(bottom.Find("btnSocial").gameObject.activeSelf);
		}

		[Fact]
		public void APlayerSignedInFromTheSettingsSignsOutThere()
		{
			LoadTheMainMenu();
			Context.Instance.GetObject<SocialService>("socialService").FacebookAdapter = new SignInTests.SignedIn();
			GameAuthenticationFacade authentication = Context.Instance.GetObject<GameAuthenticationFacade>();

			OpenTheSettings().transform.Find("btnFacebook").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.IsType<ConfirmUserPopup>(Popups.Current).transform.Find("btnConfirm").SendMessage("OnClick");
			EngineHost.Run(2f);
			Assert.Equal(SocialNetwork.Facebook, authentication.GetCurrentSocialNetwork());

			GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/topRightAnchor/btnSettings").SendMessage("OnClick");
			EngineHost.Run(1f);
			SettingsPopup settings = Assert.IsType<SettingsPopup>(Popups.Current);
			Assert.False(settings.transform.Find("btnFacebook").gameObject.activeSelf);
			settings.transform.Find("btnDisconnect").SendMessage("OnClick");
			EngineHost.Run(1f);
			Popups.Current.transform.Find("btConfirmation/btnAccept").SendMessage("OnClick");
			EngineHost.Run(2f);
			Assert.Equal(SocialNetwork.Anonymous, authentication.GetCurrentSocialNetwork());
		}

		/// <summary>
		/// The settings' gaming network button: the device's Play Games, on which nobody is signed
		/// in; a tap tries to sign in, and once it fails the button is enabled again and still
		/// offers the sign-in.
		/// </summary>
		[Fact]
		public void TheSettingsGamingNetworkButtonTriesToSignInToPlayGames()
		{
			LoadTheMainMenu();
			SettingsPopup settings = OpenTheSettings();
			GameObject button = settings.transform.Find("btnGamingNetwork").gameObject;

			EngineHost.Tap(button);
			EngineHost.Run(1f);
			Assert.True(button.GetComponent<UIButton>().enabled);
			Assert.Equal("Sign in to the games network", Text(settings, "btnGamingNetwork/_label"));
		}

		/// <summary>
		/// The menu's clear-bundles button (a sandbox's) reloads the game from its first scene,
		/// whose download pass clears the cached bundles and gets them again, to the menu.
		/// </summary>
		[Fact]
		public void TheMenusClearBundlesButtonClearsTheCachedBundlesAndReloads()
		{
			Start.StartTests.FirstMocks.Forget();
			// The device holds an older version of the game's bundle.
			WWW.LoadFromCacheOrDownload("Bundles/android/ETC/main-0.unity3d", 0);
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene(Player.Scenes.First);
			EngineHost.Run(60f);
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/clearBundlesBtn"));
			EngineHost.Run(60f);

			Assert.False(Caching.IsVersionCached("Bundles/android/ETC/main-0.unity3d", 0));
			Assert.True(Caching.IsVersionCached("Bundles/android/ETC/main-1.unity3d", 1));
			Assert.True(GameObject.Find("UI Root/MainMenu").GetComponent<MainMenuController>().IsVisible());
		}

		/// <summary>
		/// The settings and their About, then again once Spanish is chosen in the settings' language
		/// list.
		/// </summary>
		[Fact]
		public void TheSettingsAboutShowsThePlayersIdsTheLanguageAndTheVersionInTheLanguageChosen()
		{
			LoadTheMainMenu();
			SettingsPopup settings = OpenTheSettings();
			Assert.Equal("Settings", Text(settings, "title"));
			Assert.Equal("Log in with Facebook", Text(settings, "btnFacebook/_label"));
			settings.transform.Find("btnAbout").SendMessage("OnClick");
			EngineHost.Run(1f);

			AboutPopup about = Assert.IsType<AboutPopup>(Popups.Current);
			Assert.Equal("User ID: 1", Text(about, "userId"));
			Assert.Equal("Network ID: 1", Text(about, "vgnId"));
			Assert.StartsWith("Account: Anonymous ", Text(about, "social"));
			Assert.Equal("Language: en", Text(about, "language"));
			Assert.Equal("Version: " + ProfileSettings.FullVersion, Text(about, "version"));
			about.Close();
			EngineHost.Run(1f);

			GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/topRightAnchor/btnSettings").SendMessage("OnClick");
			EngineHost.Run(1f);
			Popups.Current.transform.Find("btnLanguage").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.Equal("Language", Text(Popups.Current, "title"));
			EngineHost.Tap(Popups.Current.transform.Find("holder").GetChild(1).gameObject);
			EngineHost.Run(1f);
			GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/topRightAnchor/btnSettings").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.Equal("Ajustes", Text(Popups.Current, "title"));
			Assert.Equal("Sonido", Text(Popups.Current, "btnSound/_label"));
			Popups.Current.transform.Find("btnAbout").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.Equal("ID de usuario: 1", Text(Popups.Current, "userId"));
			Assert.Equal("Idioma: es", Text(Popups.Current, "language"));
		}

		[Fact]
		public void TheSettingsNotificationsToggleTurnsTheNotificationsOffAndOn()
		{
			LoadTheMainMenu();
			SettingsPopup settings = OpenTheSettings();
			Assert.True(UserPrefs.NotificationsEnabled);

			settings.transform.Find("btnNotifications").SendMessage("OnClick");
			Assert.False(UserPrefs.NotificationsEnabled);
			settings.transform.Find("btnNotifications").SendMessage("OnClick");
			Assert.True(UserPrefs.NotificationsEnabled);
		}

		/// <summary>
		/// The game's server refusing every message it gets: its data and the client's differ.
		/// </summary>
		private class RefusingServer : HttpMockFactory
		{
			public readonly List<Dictionary<string, string>> Tickets = new List<Dictionary<string, string>>();

			protected override string Answer(string url, Dictionary<string, string> form)
			{
				if (!form.ContainsKey("request"))
				{
					Tickets.Add(form);
					return "{\"data\": {}}";
				}
				JSONArray responses = new JSONArray();
				foreach (JSONValue message in JSONObject.Parse(form["request"]).GetArray("messages"))
				{
					responses.Add(JSONObject.Parse("{\"error\": {\"code\": \"ge9\", \"message\": \"Refused\"}}"));
				}
				JSONObject answer = new JSONObject();
				answer.Add("responses", responses);
				return answer.ToString();
			}
		}

		[Fact]
		public void AServerErrorShowsTheErrorFormThatSendsItAndReloads()
		{
			LoadTheMainMenu();
			RefusingServer server = new RefusingServer();
			((HostHttpMockFactory)HttpFactory.MockFactory).Add(ProfileSettings.BackendBaseUrl, server);
			GameObject.Find("UI Root/MainMenu/btnPlay").SendMessage("OnClick");
			EngineHost.Run(30f);

			// The end of the first tutorial is counted on the server, which refuses it.
			for (int i = 0; i < 3; i++)
			{
				GameObject.Find("TutorialCharacterPopUp(Clone)/blocker").SendMessage("OnClick");
				EngineHost.Run(1f);
			}
			ErrorFormPopup form = Assert.IsType<ErrorFormPopup>(Popups.Current);
			form.transform.Find("Mail").GetComponent<UIInput>().value = "ann@example.com";
			form.transform.Find("Comment").GetComponent<UIInput>().value = "It stopped";
			form.transform.Find("btnSend").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.Equal("Fatal", server.Tickets[0]["type"]);
			Assert.Equal("ge9: Refused", server.Tickets[0]["error"]);

			// Closed, it reloads the game: the start comes back to the main loading.
			GameObject loading = GameObject.Find("MainMenuPreLoading");
			form.transform.Find("btnClose").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.True(loading == null);
			Assert.NotNull(GameObject.Find("MainMenuPreLoading"));
		}

		/// <summary>
		/// The answer a pick of the parental gate's six gives: the sum it asks for, or another; the
		/// gate shows the sum it asks and its six answers.
		/// </summary>
		private static void Answer(ParentalGatePopup gate, bool right)
		{
			BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
			int x = (int)typeof(ParentalGatePopup).GetField("x", field).GetValue(gate);
			int y = (int)typeof(ParentalGatePopup).GetField("y", field).GetValue(gate);
			int sum = x + y;
			List<int> answers = (List<int>)typeof(ParentalGatePopup).GetField("answers", field).GetValue(gate);
			Assert.Equal("Ask an adult: how much is " + x + " + " + y + "?", Text(gate, "question"));
			Assert.Equal(answers.Select(answer => answer.ToString()), Enumerable.Range(1, 6).Select(i => Text(gate, "btnOption" + i)));
			int option = right ? answers.IndexOf(sum) : answers.FindIndex(answer => answer != sum);
			gate.transform.Find("btnOption" + (option + 1)).SendMessage("OnClick");
			EngineHost.Run(1f);
		}

		[Fact]
		public void TheSettingsOpenTheFanPageOnlyPastTheParentalGate()
		{
			LoadTheMainMenu();
			SettingsPopup settings = OpenTheSettings();
			string[] switches = ProfileSettings.Switches;
			ProfileSettings.Switches = switches.Concat(new[] { "game.parentalControl" }).ToArray();
			List<string> opened = new List<string>();
			Application.LogCallback openings = (text, stack, type) =>
			{
				if (text.StartsWith("OpenURL: "))
				{
					opened.Add(text.Substring(9));
				}
			};
			Application.logMessageReceived += openings;
			try
			{
				settings.transform.Find("btnLike").SendMessage("OnClick");
				EngineHost.Run(1f);
				Answer(Assert.IsType<ParentalGatePopup>(Popups.Current), false);
				Assert.Empty(opened);
				settings.transform.Find("btnLike").SendMessage("OnClick");
				EngineHost.Run(1f);
				Answer(Assert.IsType<ParentalGatePopup>(Popups.Current), true);
			}
			finally
			{
				Application.logMessageReceived -= openings;
				ProfileSettings.Switches = switches;
			}
			Assert.Equal(new[] { ProfileSettings.FacebookAppUrl }, opened);
		}
	}
}
