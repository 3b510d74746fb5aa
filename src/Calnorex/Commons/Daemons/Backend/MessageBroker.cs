#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Applications;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Web;

#endregion

namespace Calnorex.Commons.Daemons.Backend
{
    /// <summary>
    /// Sends the queued messages to the game's server while it runs, a batch at a time, and hands
    /// each answer on. Online messages are sent as soon as they are queued; deferred ones once the
    /// broker is enabled, and before the online ones then, so the server sees what the client did
    /// in the order it did it. One request is out at a time.
    /// A request posts the field "request" to BackendBaseUrl/messages: {"sk": this run's session
    /// key, "uid": the user, "seq": the request's number, "messages": [their JSON]}. The answer is
    /// {"responses": [...]}, one a message in the same order: {"data": {...}} or
    /// {"error": {"code": ..., "message": ...}}.
    /// </summary>
    public abstract class MessageBroker : Daemon, IMessageBroker
    {
        /// <summary>
        /// The error code of a message that did not reach the server.
        /// </summary>
        public const string ConnectionErrorCode = "conn";

        private const int BatchSize = 20;

        private const int Timeout = 30000;

        private readonly List<Action> idleActions = new List<Action>();

        private bool sending;

        private bool sendingAlone;

        private bool waitingConnection;

        protected MessageBroker()
        {
            SK = Guid.NewGuid().ToString("N");
        }

        protected IMessageQueue MessageQueue { get; set; }

        protected IApplicationManager ApplicationManager { get; set; }

        public string SK { get; private set; }

        public bool Enabled { get; set; }

        public int MessagesCount
        {
            get { return MessageQueue.Count; }
        }

        /// <summary>
        /// Before the daemon runs (at start, for Init) an online message is sent on its own.
        /// </summary>
        public void Send(IMessage message)
        {
            log.DebugFormat("Queued {0}", message);
            MessageQueue.Add(message);
            if (State != DaemonState.Running && !sendingAlone && message is IOnlineMessage)
            {
                sendingAlone = true;
                CoroutineRunner.Execute(SendAlone());
            }
        }

        private IEnumerator SendAlone()
        {
            while (State != DaemonState.Running && MessageQueue.HasNextOnlineMessages())
            {
                yield return Update();
            }
            sendingAlone = false;
        }

        public void DiscardMessages()
        {
            log.WarnFormat("{0} messages discarded", MessageQueue.Count);
            MessageQueue.Clear();
        }

        /// <summary>
        /// Runs the action now when nothing waits to be sent, or else once everything is.
        /// </summary>
        public void ExecuteWhenIdle(Action action)
        {
            if (IsIdle)
            {
                action();
            }
            else
            {
                idleActions.Add(action);
            }
        }

        public override void Setup()
        {
        }

        protected override IEnumerator Update()
        {
            if (sending || waitingConnection)
            {
                yield return null;
            }
            else if (Enabled && MessageQueue.HasNextDeferredMessages())
            {
                sending = true;
                List<IMessage> messages = MessageQueue.NextDeferredMessages(BatchSize).Cast<IMessage>().ToList();
                yield return Post(messages, DeferredAnswered, DeferredNotSent);
            }
            else if (MessageQueue.HasNextOnlineMessages())
            {
                sending = true;
                List<IMessage> messages = MessageQueue.NextOnlineMessages(BatchSize).Cast<IMessage>().ToList();
                yield return Post(messages, OnlineAnswered, OnlineNotSent);
            }
            else
            {
                while (IsIdle && idleActions.Count > 0)
                {
                    Action action = idleActions[0];
                    idleActions.RemoveAt(0);
                    action();
                }
                yield return null;
            }
        }

        private bool IsIdle
        {
            get { return !sending && MessageQueue.Count == 0; }
        }

        private IEnumerator Post(List<IMessage> messages, Action<List<IMessage>, JSONArray> answered, Action<List<IMessage>, string> notSent)
        {
            JSONArray json = new JSONArray();
            foreach (IMessage message in messages)
            {
                json.Add(message.ToJSON());
            }
            JSONObject request = new JSONObject();
            request.Add("sk", SK);
            request.Add("uid", AppPrefs.UserId);
            request.Add("seq", ++UserPrefs.Sequence);
            request.Add("messages", json);
            IHttp http = HttpFactory.CreatePost(ProfileSettings.BackendBaseUrl + "/messages", new Dictionary<string, string> { { "request", request.ToString() } }, Timeout);
            http.Send();
            while (!http.isDone)
            {
                yield return null;
            }
            sending = false;
            JSONObject answer = http.error == null ? JSONObject.Parse(http.text) : null;
            JSONArray responses = answer == null ? null : answer.GetArray("responses");
            if (responses == null || responses.Length != messages.Count)
            {
                string error = http.error ?? "Unexpected answer: " + http.text;
                log.WarnFormat("{0} messages not sent: {1}", messages.Count, error);
                notSent(messages, error);
            }
            else
            {
                answered(messages, responses);
            }
        }

        private void OnlineAnswered(List<IMessage> messages, JSONArray responses)
        {
            MessageQueue.RemoveOnlineMessages(messages.Count);
            for (int i = 0; i < messages.Count; i++)
            {
                IOnlineMessage message = (IOnlineMessage)messages[i];
                JSONValue response = responses[i];
                JSONObject error = response.Obj.GetObject("error");
                if (error == null)
                {
                    Deliver(message, () => message.OnSuccess(response));
                }
                else
                {
                    Deliver(message, () => message.OnError(error.GetString("code"), error.GetString("message")));
                }
            }
        }

        /// <summary>
        /// With a fail-fast queue the messages fail at once; otherwise they wait for the player
        /// to ask for another try.
        /// </summary>
        private void OnlineNotSent(List<IMessage> messages, string error)
        {
            if (!MessageQueue.FailFast)
            {
                WaitConnection();
                return;
            }
            MessageQueue.RemoveOnlineMessages(messages.Count);
            foreach (IOnlineMessage message in messages.Cast<IOnlineMessage>())
            {
                Deliver(message, () => message.OnError(ConnectionErrorCode, error));
            }
        }

        /// <summary>
        /// A sender's handler that fails stops neither the broker nor the other answers.
        /// </summary>
        private void Deliver(IOnlineMessage message, Action answer)
        {
            try
            {
                answer();
            }
            catch (Exception e)
            {
                log.Error("Error handling the answer of " + message, e);
            }
        }

        /// <summary>
        /// The messages before the first refused one are done; a refused one means the server's
        /// data and the client's differ.
        /// </summary>
        private void DeferredAnswered(List<IMessage> messages, JSONArray responses)
        {
            for (int i = 0; i < messages.Count; i++)
            {
                JSONObject error = responses[i].Obj.GetObject("error");
                if (error != null)
                {
                    MessageQueue.RemoveDeferredMessages(i);
                    log.ErrorFormat("{0} refused: {1}", messages[i], error);
                    Desynchronization(error.GetString("code"), error.GetString("message"));
                    return;
                }
            }
            MessageQueue.RemoveDeferredMessages(messages.Count);
        }

        private void DeferredNotSent(List<IMessage> messages, string error)
        {
            WaitConnection();
        }

        private void WaitConnection()
        {
            waitingConnection = true;
            ShowInternetRequired(() => waitingConnection = false);
        }

        /// <summary>
        /// Drops what is left to send, since the server would refuse it too, and offers to reload
        /// the game from the server's data.
        /// </summary>
        protected virtual void Desynchronization(string errorCode, string errorMessage)
        {
            MessageQueue.Clear();
            ShowDesynchronization(errorCode, errorMessage, ApplicationManager.ReloadApplication);
        }

        /// <summary>
        /// Tells the player the server cannot be reached; the callback sends again.
        /// </summary>
        protected abstract void ShowInternetRequired(Action callback);

        protected abstract void ShowDesynchronization(string errorCode, string errorMessage, Action callback);
    }
}
