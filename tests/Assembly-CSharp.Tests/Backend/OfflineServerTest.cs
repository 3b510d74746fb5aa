using System;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Daemons.Backend;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.Utils.Web.Mocks;
using Calnorex.Game.Utils.Web.Mocks;
using UnityEngine;

namespace AssemblyCSharp.Tests.Backend
{
	/// <summary>
	/// The message broker and the command service of the game's context on a fresh engine world;
	/// requests to the backend go to the offline server that the test installs, and to nowhere when
	/// it installs none.
	/// </summary>
	public abstract class OfflineServerTest : CoreTest, IDisposable
	{
		/// <summary>
		/// The game's broker with the player's answers: the retry it offers when the server cannot
		/// be reached, and the desynchronization it reports.
		/// </summary>
		public class Broker : MessageBroker
		{
			public Action Retry;
			public string Desynchronized;

			public override void TearDown()
			{
			}

			protected override void ShowInternetRequired(Action callback)
			{
				Retry = callback;
			}

			protected override void ShowDesynchronization(string errorCode, string errorMessage, Action callback)
			{
				Desynchronized = errorCode;
			}
		}

		/// <summary>
		/// The offline server, keeping the messages it receives; it refuses those of one remote
		/// command when asked to.
		/// </summary>
		protected class Server : BackendHttpMockFactory
		{
			public readonly List<JSONObject> Received = new List<JSONObject>();
			public string Refused;

			protected override string Answer(string url, Dictionary<string, string> form)
			{
				JSONArray messages = JSONObject.Parse(form["request"]).GetArray("messages");
				JSONObject answer = JSONObject.Parse(base.Answer(url, form));
				for (int i = 0; i < messages.Length; i++)
				{
					Received.Add(messages[i].Obj);
					if (messages[i].Obj.GetString("class") == Refused)
					{
						JSONObject error = new JSONObject();
						error.Add("code", "ce1");
						answer.GetArray("responses")[i].Obj.Add("error", error);
					}
				}
				return answer.ToString();
			}
		}

		protected OfflineServerTest()
		{
			ProfileSettings.BackendBaseUrl = "sandbox://backend";
		}

		public new void Dispose()
		{
			HttpFactory.MockFactory = null;
			base.Dispose();
		}

		/// <summary>
		/// Installs the server as the mock task does.
		/// </summary>
		protected static Server Install()
		{
			Server server = new Server();
			HostHttpMockFactory mocks = new HostHttpMockFactory();
			mocks.Add(ProfileSettings.BackendBaseUrl, server);
			HttpFactory.MockFactory = mocks;
			return server;
		}

		protected static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineHost.Frame();
			}
		}
	}
}
