/*
 * Gathers a support ticket into a form, posts it from a coroutine, and reports the outcome through
 * an AsyncResult that Submit returns at once. The constructor hooks Unity's log callback, so a
 * rolling queue of recent log messages is ready whenever a ticket asks for logs. Submit blocks the
 * UI before starting the coroutine. The form is built once the coroutine runs, and the request is
 * then polled each frame until it is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using UnityEngine;
using Calnorex.Commons.Daos;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Support;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.UI;

namespace Calnorex.Commons.Services.Support
{
    /// <summary>
    /// Sends the player's support tickets to the game's server (BackendBaseUrl/support) as a form:
    /// type, email, comment, error, userId, version and, for each attachment asked for, the
    /// database file (base 64) or the last lines of the log. The UI is blocked while it sends;
    /// whoever waits on the ticket unblocks it.
    /// </summary>
    public class SupportService : ISupportService
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// How many of the last log lines a ticket takes.
        /// </summary>
        private const int LogLines = 200;

        /// <summary>
        /// Filled by OnLogMessageReceived and read when a ticket asks for logs; holds at most
        /// LogLines messages, oldest first.
        /// </summary>
        private readonly Queue<string> logLines = new Queue<string>();

        protected DaoSupport DaoSupport { get; set; }
        protected UIManager UIManager { get; set; }
        protected ICoroutineRunner CoroutineRunner { get; set; }

        public SupportService()
        {
            // Subscribing here means logs are captured from the moment the service is built, not
            // only while a ticket is being sent.
            Application.logMessageReceived += OnLogMessageReceived;
        }

        public AsyncResult<bool> Submit(SupportTicket ticket)
        {
            UIManager.BlockUI();
            AsyncResult<bool> result = new AsyncResult<bool>();
            // The caller gets the result before anything is sent and must wait on it for success
            // or error.
            CoroutineRunner.Execute(WaitAndSubmit(ticket, result));
            return result;
        }

        private IEnumerator WaitAndSubmit(SupportTicket ticket, AsyncResult<bool> result)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form.Add("type", ticket.Type.ToString());
            form.Add("email", ticket.Email);
            form.Add("comment", ticket.Comment);
            form.Add("error", ticket.Error);
            form.Add("userId", AppPrefs.UserId.ToString());
            form.Add("version", ProfileSettings.FullVersion);
            if (ticket.Attachments.Contains(SupportTicketAttachment.Database) && File.Exists(DaoSupport.DatabasePath))
            {
                // ReadWrite sharing lets the file be opened while other handles still have it open
                // for writing. The whole file is copied into memory before it is encoded.
                using (FileStream database = new FileStream(DaoSupport.DatabasePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (MemoryStream bytes = new MemoryStream())
                {
                    database.CopyTo(bytes);
                    form.Add("database", Convert.ToBase64String(bytes.ToArray()));
                }
            }
            if (ticket.Attachments.Contains(SupportTicketAttachment.Logs))
            {
                // Only the message text is kept, not the stack traces, with one message per line.
                form.Add("logs", string.Join("\n", logLines.ToArray()));
            }

            IHttp http = HttpFactory.CreatePost(ProfileSettings.BackendBaseUrl + "/support", form, -1);
            http.Send();
            // Yields one frame at a time until the request finishes.
            while (!http.isDone)
            {
                yield return null;
            }

            // The ticket is marked as submitted once the request completes, before its error is
            // checked.
            ticket.Submitted = true;
            if (http.error != null)
            {
                log.ErrorFormat("Support ticket not sent: {0}", http.error);
                result.SetError("conn", http.error);
            }
            else
            {
                log.InfoFormat("Support ticket {0} sent", ticket.Type);
                result.FillData(true);
            }
        }

        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            logLines.Enqueue(condition);
            // Keeps the window at LogLines: the 201st message drops the oldest.
            if (logLines.Count > LogLines)
            {
                logLines.Dequeue();
            }
        }
    }
}
