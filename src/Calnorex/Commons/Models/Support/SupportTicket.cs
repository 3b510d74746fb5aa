using System.Collections.Generic;

namespace Calnorex.Commons.Models.Support
{
    /// <summary>
    /// A message from the player to support, with the data attached to it; Submitted turns true
    /// once the sending is over, whatever its outcome.
    /// </summary>
    public class SupportTicket
    {
        public SupportTicket(string email, string comment, string error, SupportTicketType type)
        {
            Email = email;
            Comment = comment;
            Error = error;
            Type = type;
            Attachments = new List<SupportTicketAttachment>();
        }

        public string Email { get; private set; }

        public string Comment { get; private set; }

        /// <summary>
        /// The error the game met, for a ticket sent from an error; null otherwise.
        /// </summary>
        public string Error { get; private set; }

        public SupportTicketType Type { get; private set; }

        public List<SupportTicketAttachment> Attachments { get; private set; }

        public bool Submitted { get; set; }
    }
}
