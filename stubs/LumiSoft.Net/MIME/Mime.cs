// Stand-in for LumiSoft.Net's MIME parser: reads a whole message with MimeKit and gives its
// header fields, its text body and its attachments.
using System;
using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace LumiSoft.Net.MIME
{
    public class Mime
    {
        private MimeEntity mainEntity;
        private string bodyText;
        private MimeEntity[] attachments;

        public static Mime Parse(byte[] data)
        {
            MimeMessage message = MimeMessage.Load(new MemoryStream(data));
            Mime mime = new Mime();
            mime.mainEntity = new MimeEntity(new AddressList(message.From), new AddressList(message.To), message.Subject, message.Date.LocalDateTime, null, null);
            mime.bodyText = message.TextBody;
            List<MimeEntity> attachments = new List<MimeEntity>();
            foreach (MimeKit.MimeEntity part in message.Attachments)
            {
                MemoryStream content = new MemoryStream();
                if (part is MessagePart)
                    ((MessagePart)part).Message.WriteTo(content);
                else
                    ((MimePart)part).Content.DecodeTo(content);
                string fileName = part.ContentDisposition != null ? part.ContentDisposition.FileName : null;
                attachments.Add(new MimeEntity(null, null, null, DateTime.MinValue, fileName ?? part.ContentType.Name, content.ToArray()));
            }
            mime.attachments = attachments.ToArray();
            return mime;
        }

        /// <summary>The message's own header fields.</summary>
        public MimeEntity MainEntity
        {
            get { return mainEntity; }
        }

        /// <summary>The text/plain body, or null when the message has none.</summary>
        public string BodyText
        {
            get { return bodyText; }
        }

        public MimeEntity[] Attachments
        {
            get { return attachments; }
        }
    }

    public class MimeEntity
    {
        private AddressList from;
        private AddressList to;
        private string subject;
        private DateTime date;
        private string fileName;
        private byte[] data;

        internal MimeEntity(AddressList from, AddressList to, string subject, DateTime date, string fileName, byte[] data)
        {
            this.from = from;
            this.to = to;
            this.subject = subject;
            this.date = date;
            this.fileName = fileName;
            this.data = data;
        }

        public AddressList From
        {
            get { return from; }
        }

        public AddressList To
        {
            get { return to; }
        }

        public string Subject
        {
            get { return subject; }
        }

        public DateTime Date
        {
            get { return date; }
        }

        public string ContentDisposition_FileName
        {
            get { return fileName; }
        }

        /// <summary>The decoded content.</summary>
        public byte[] Data
        {
            get { return data; }
        }
    }
}
