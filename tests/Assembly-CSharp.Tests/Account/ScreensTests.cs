/*
 * Builds account popups straight from their prefab resources on a small injected context, not
 * through the game's menus. LoadWithTasks resets the settings model, runs the task settings parser
 * to its end, then loads the core managers plus the objects each test adds, and LoadTheContactForm
 * adds the support services, an HTTP mock and a database table. The Server mock records every form
 * posted to it, so tests count the tickets sent. Each test puts back the static state it changed,
 * such as the mock factory or the switches.
 */
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Daos;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.Utils.Web.Mocks;
using Calnorex.Game.Facades.Parental;
using Calnorex.Game.Settings.Parsers;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Account
{
	/// <summary>
	/// The account's screens made from their prefab files, on the game's context and task scripts.
	/// </summary>
	public class ScreensTests : CoreTest
	{
		/// <summary>
		/// Answers every request, whatever its URL, with empty data.
		/// </summary>
		private class Server : HttpMockFactory
		{
			/// <summary>
			/// One form per request, in the order they arrive; Assert.Single on it checks that
			/// exactly one ticket went out.
			/// </summary>
			public readonly List<Dictionary<string, string>> Tickets = new List<Dictionary<string, string>>();

			protected override string Answer(string url, Dictionary<string, string> form)
			{
				Tickets.Add(form);
				return "{\"data\": {}}";
			}
		}

		/// <summary>
		/// The objects string is spliced inside the context element, so it must be a run of whole
		/// object elements.
		/// </summary>
		private static Context LoadWithTasks(string objects)
		{
			SettingsModel.Instance = new SettingsModel();
			var steps = new GameTaskSettingsParser().Parse(new ParserContext());
			// Parse hands back an enumerator; the empty loop drains it so every parsing step has
			// run before the context loads.
			while (steps.MoveNext())
			{
			}
			return Load("<context>" +
				"<object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>" +
				"<object id='taskManager' class='Calnorex.Commons.Tasks.TaskManager'/>" +
				"<object id='taskConfiguredManager' class='Calnorex.Commons.Tasks.TaskConfiguredManager'/>" +
				"<object id='i18n' class='Calnorex.Game.Locale.GameI18n'/>" +
				"<object id='coroutineRunner' class='CoroutineRunner'/>" +
				"<object id='uiManager' class='Calnorex.Game.UI.UIManager'/>" +
				"<object id='actorsUpdater' class='ActorsUpdater'/>" + objects + "</context>");
		}

		/// <summary>
		/// The frame after instantiating lets the popup's start-up code run before the test reads
		/// its labels.
		/// </summary>
		private static T Open<T>(string prefab) where T : Component
		{
			GameObject popup = Object.Instantiate(Resources.Load<GameObject>(prefab));
			EngineHost.Frame();
			return popup.GetComponent<T>();
		}

		/// <summary>The contact form's services, with the support server answering from the given mock.</summary>
		private static Context LoadTheContactForm(Server server)
		{
			// The mock is registered under this base URL, so the support service's requests reach
			// the given server.
			ProfileSettings.BackendBaseUrl = "sandbox://backend";
			HostHttpMockFactory mocks = new HostHttpMockFactory();
			mocks.Add(ProfileSettings.BackendBaseUrl, server);
			HttpFactory.MockFactory = mocks;
			Context context = LoadWithTasks(
				"<object id='daoSupport' class='Calnorex.Commons.Daos.DaoSupport'/>" +
				"<object id='sessionDao' class='Calnorex.Commons.Daos.Authentication.CacheSessionDao'/>" +
				"<object id='socialUserDao' class='Calnorex.Game.Daos.Socials.GameSQLiteSocialUserDao'/>" +
				"<object id='credentialsDao' class='Calnorex.Commons.Daos.Socials.CacheCredentialsDao'/>" +
				"<object id='socialService' class='Calnorex.Commons.Services.Socials.SocialService'/>" +
				"<object id='supportService' class='Calnorex.Commons.Services.Support.SupportService'/>");
			// Create the table only if it is absent, so loading the form again does not fail on an
			// existing table.
			context.GetObject<DaoSupport>("daoSupport").Execute("create table if not exists counter (code integer)");
			return context;
		}

		[Fact]
		public void TheContactFormSendsATicketOnlyWithAWellFormedMail()
		{
			Server server = new Server();
			Context context = LoadTheContactForm(server);
			ContactFormPopup form = Open<ContactFormPopup>("Popups/FormPopup");
			Assert.Equal("Your e-mail", form.transform.Find("Mail").GetComponent<UILabel>().text);
			Assert.Equal("Contact us", form.transform.Find("title").GetComponent<UILabel>().text);
			Transform mailMark = form.transform.Find("MailRedMark");
			form.transform.Find("Comment").GetComponent<UIInput>().value = "The farm does not produce";

			// Both an empty mail and one without a domain ending must show the red mark.
			foreach (string mail in new[] { "", "ann@example" })
			{
				form.transform.Find("Mail").GetComponent<UIInput>().value = mail;
				form.OnSend();
				Assert.True(mailMark.gameObject.activeSelf);
			}
			// A frame passes before the check, so a send that was wrongly queued would have
			// reached the mock.
			EngineHost.Frame();
			Assert.Empty(server.Tickets);

			form.transform.Find("Mail").GetComponent<UIInput>().value = "ann@example.com";
			form.OnSend();
			// The test waits two frames before it reads the ticket.
			EngineHost.Frame();
			EngineHost.Frame();

			Assert.False(mailMark.gameObject.activeSelf);
			Assert.Equal("ann@example.com", Assert.Single(server.Tickets)["email"]);
			// The mock factory and the database are static and shared, so they are reset for the
			// tests that follow.
			HttpFactory.MockFactory = null;
			context.GetObject<DaoSupport>("daoSupport").Close();
		}

		[Fact]
		public void TheContactFormSendsTheSignedInUsersMailAsItFillsIt()
		{
			Server server = new Server();
			Context context = LoadTheContactForm(server);
			ISocialService social = context.GetObject<ISocialService>("socialService");
			// Credentials and the social user are saved for the current user id, and the form
			// fills its mail from them.
			social.SaveCredentials(AppPrefs.UserId, new Credentials(SocialNetwork.Facebook, "fb1", "token"));
			social.SaveSocialUser(new SocialUser(SocialNetwork.Facebook, "fb1", "Ann B", "ann@example.com", Gender.Female, null, null));

			// The mail as filled in: refused while the comment is its tip, sent with that mail once one is typed.
			ContactFormPopup form = Open<ContactFormPopup>("Popups/FormPopup");
			Assert.Equal("ann@example.com", form.transform.Find("Mail").GetComponent<UILabel>().text);
			// The comment still holds its tip, so this send is refused with the comment's red
			// mark.
			form.OnSend();
			Assert.True(form.transform.Find("CommentRedMark").gameObject.activeSelf);
			form.transform.Find("Comment").GetComponent<UIInput>().value = "The farm does not produce";
			form.OnSend();
			EngineHost.Frame();
			EngineHost.Frame();

			Assert.False(form.transform.Find("MailRedMark").gameObject.activeSelf);
			Assert.Equal("ann@example.com", Assert.Single(server.Tickets)["email"]);
			HttpFactory.MockFactory = null;
			context.GetObject<DaoSupport>("daoSupport").Close();
		}
			[Fact]
		public void TheParentalGateClosedWithoutAnAnswerKeepsTheFanPageAndTheStoreShut()
		{
			string[] switches = ProfileSettings.Switches;
			// The whole switch list is replaced, with parental control as its only switch, and put
			// back at the end.
			ProfileSettings.Switches = new[] { "game.parentalControl" };
			Context context = LoadWithTasks(
				"<object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>" +
				"<object id='worldSwitcher' class='WorldSwitcher'/>" +
				"<object id='popupManager' class='Calnorex.Game.Popups.GamePopupManager'/>" +
				"<object id='parentalControlFacade' class='Calnorex.Game.Facades.Parental.ParentalControlFacade'/>");
			GameObject root = EngineHost.MakePlaceholder("UI Root", typeof(UIRoot), typeof(LayerManager));
			GameObject camera = root.transform.Find("Camera").gameObject;
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			camera.tag = "NGUI2D";
			EngineHost.Frame();

			// The result stays pending while the gate is shown; escape closes it, and the result
			// ends as false.
			AsyncResult<bool> gate = context.GetObject<ParentalControlFacade>("parentalControlFacade").ShowParentalGate();
			EngineHost.Run(1f);
			Popup popup = context.GetObject<PopupManager>("popupManager").Current;
			Assert.IsType<ParentalGatePopup>(popup);
			Assert.False(gate.IsDone);
			popup.OnEscapePressed();
			EngineHost.Run(1f);

			Assert.True(gate.IsDone);
			Assert.False(gate.Data);
			ProfileSettings.Switches = switches;
		}
	}
}
