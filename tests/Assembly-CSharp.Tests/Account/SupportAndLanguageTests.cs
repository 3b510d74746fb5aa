/*
 * Two independent tests, each loading its own small context. The first routes the backend base URL
 * to a server that records each ticket's form and submits a ticket with the database and log
 * attachments. It then checks that the UI camera is disabled while the ticket is sent and stays so
 * until the UI manager unblocks it. The second wires a LocaleListener to language changes through
 * a listener element and sets the i18n language.
 */
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Daos;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Applications;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Support;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Support;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.Utils.Web.Mocks;
using Calnorex.Game.Locale;
using Calnorex.Game.UI;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Account
{
	/// <summary>
	/// The support service behind the contact and error forms, and the language change that the
	/// locale fillers hear, through the game's context.
	/// </summary>
	public class SupportAndLanguageTests : CoreTest
	{
		/// <summary>
		/// Records every form it receives and always answers with an empty data object, which the
		/// support service takes as success.
		/// </summary>
		private class Server : HttpMockFactory
		{
			public readonly List<Dictionary<string, string>> Tickets = new List<Dictionary<string, string>>();

			protected override string Answer(string url, Dictionary<string, string> form)
			{
				Tickets.Add(form);
				return "{\"data\": {}}";
			}
		}

		[Fact]
		public void ATicketGoesToTheServerWithItsAttachmentsWhileTheUIIsBlocked()
		{
			ProfileSettings.BackendBaseUrl = "sandbox://backend";
			Server server = new Server();
			HostHttpMockFactory mocks = new HostHttpMockFactory();
			mocks.Add(ProfileSettings.BackendBaseUrl, server);
			HttpFactory.MockFactory = mocks;
			Context context = Load(@"<context>
  <object id='coroutineRunner' class='CoroutineRunner'/>
  <object id='uiManager' class='Calnorex.Game.UI.UIManager'/>
  <object id='daoSupport' class='Calnorex.Commons.Daos.DaoSupport'/>
  <object id='supportService' class='Calnorex.Commons.Services.Support.SupportService'/>
</context>");
			// Gives the database a table before the ticket is built; the Database attachment sent
			// later begins with the SQLite file header.
			context.GetObject<DaoSupport>("daoSupport").Execute("create table if not exists counter (code integer)");
			// The ticket form carries this user id as the string "100".
			AppPrefs.UserId = 100;
			// A UICamera on a new object; its enabled flag shows whether the UI manager has
			// blocked input.
			GameObject camera = new GameObject("Camera");
			UICamera uiCamera = camera.AddComponent<UICamera>();
			// A log line written before submitting; the Logs attachment must contain it.
			Debug.Log("before the ticket");

			SupportTicket ticket = new SupportTicket("ann@example.com", "The farm does not produce", null, SupportTicketType.InGame);
			ticket.Attachments.Add(SupportTicketAttachment.Database);
			ticket.Attachments.Add(SupportTicketAttachment.Logs);
			AsyncResult<bool> result = context.GetObject<ISupportService>("supportService").Submit(ticket);
			// Submit disables the UI camera before returning, ahead of any frame.
			Assert.False(uiCamera.enabled);
			EngineHost.Frame();
			EngineHost.Frame();

			Assert.True(result.Success);
			Assert.True(ticket.Submitted);
			Dictionary<string, string> sent = server.Tickets[0];
			Assert.Equal("InGame", sent["type"]);
			Assert.Equal("ann@example.com", sent["email"]);
			Assert.Equal("100", sent["userId"]);
			// The database field is Base64 of the database file; decoded, its first bytes are the
			// ASCII "SQLite format" header.
			Assert.StartsWith("SQLite format", System.Text.Encoding.ASCII.GetString(System.Convert.FromBase64String(sent["database"])));
			Assert.Contains("before the ticket", sent["logs"]);
			// Whoever waits on the ticket unblocks the UI.
			context.GetObject<UIManager>("uiManager").UnblockUI();
			// The UI stays blocked after the ticket succeeds and opens only through the UI
			// manager's UnblockUI.
			Assert.True(uiCamera.enabled);

			HttpFactory.MockFactory = null;
			context.GetObject<DaoSupport>("daoSupport").Close();
		}

		/// <summary>
		/// Records the language of each LanguageChangedEventArgs it hears, in order.
		/// </summary>
		public class LocaleListener
		{
			public readonly List<string> Languages = new List<string>();

			public void OnLocalizationChanged(object sender, LanguageChangedEventArgs args)
			{
				Languages.Add(args.Language);
			}
		}

		[Fact]
		public void AnotherLanguageIsSentToTheLocaleFillersAndKeptForTheNextStart()
		{
			// The listener element names the event manager as source and the event args type as
			// the event, so OnLocalizationChanged gets every language change raised there.
			Context context = Load(@"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='i18n' class='Calnorex.Game.Locale.GameI18n'/>
  <object id='localeListener' class='AssemblyCSharp.Tests.Account.SupportAndLanguageTests+LocaleListener'/>
  <listener source='basicEventManager' event='Calnorex.Commons.Events.Applications.LanguageChangedEventArgs' handler='OnLocalizationChanged'/>
</context>");
			GameI18n i18n = context.GetObject<GameI18n>("i18n");
			LocaleListener listener = context.GetObject<LocaleListener>("localeListener");

			// Setting the language it already has raises no event; a real change raises exactly
			// one and stores the language in AppPrefs for the next start.
			Assert.Equal("en", i18n.Language);
			i18n.Language = "en";
			Assert.Empty(listener.Languages);
			i18n.Language = "es";
			Assert.Equal(new[] { "es" }, listener.Languages);
			Assert.Equal("es", AppPrefs.Language);
		}
	}
}
