/*
 * Builds a cached snapshot of one IMAP message. The constructor parses the fetched raw message
 * once and copies the UID, size, \Deleted flag, date, subject, first sender address, To list, body
 * text and attachments into fields. The read-only properties then return those fields. Because
 * instances are serialized, every field must stay of a serializable type.
 */
using System;
using System.Collections.Generic;
using LumiSoft.Net.IMAP;
using LumiSoft.Net.MIME;

namespace MakeMyMail
{
    /// <summary>
    /// One cached mail. Instances are written to mails.dat with the BinaryFormatter.
    /// </summary>
    [Serializable]
    public class Mail
    {
        private int uid;
        private int size;
        private bool deleted;
        private DateTime date;
        private String subject;
        /// <summary>
        /// Stays at this empty default when the From header lists no mailbox.
        /// </summary>
        private String fromAsString = "";
        private String toAsString;
        private String bodyText;
        // file name - bytes
        private Dictionary<String, byte[]> attachment = new Dictionary<String, byte[]>();

        public Mail(IMAP_FetchItem item)
        {
            uid = item.UID;
            size = item.Size;
            // Only the \Deleted bit of the IMAP flags is tested; the mail keeps no other flag.
            deleted = (item.MessageFlags & IMAP_MessageFlags.Deleted) != 0;
            Mime mime = Mime.Parse(item.MessageData);
            date = mime.MainEntity.Date;
            subject = mime.MainEntity.Subject;
            // Only the sender's address is kept, because rules compare it whole.
            if (mime.MainEntity.From.Mailboxes.Length > 0)
            {
                fromAsString = mime.MainEntity.From.Mailboxes[0].EmailAddress;
            }
            toAsString = mime.MainEntity.To.ToAddressListString();
            bodyText = mime.BodyText;
            foreach (MimeEntity entity in mime.Attachments)
            {
                // An attachment without a file name is stored under the key "". A later attachment
                // with the same name overwrites an earlier one, so two unnamed attachments leave
                // one entry.
                attachment[entity.ContentDisposition_FileName ?? ""] = entity.Data;
            }
        }

        public int UID
        {
            get { return uid; }
        }

        public int Size
        {
            get { return size; }
        }

        public bool Deleted
        {
            get { return deleted; }
        }

        public DateTime Date
        {
            get { return date; }
        }

        public String Subject
        {
            get { return subject; }
        }

        public String FromAsString
        {
            get { return fromAsString; }
        }

        public String ToAsString
        {
            get { return toAsString; }
        }

        public String BodyText
        {
            get { return bodyText; }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by a caller alter this mail.
        /// </summary>
        public Dictionary<String, byte[]> Attachment
        {
            get { return attachment; }
        }
    }
}
