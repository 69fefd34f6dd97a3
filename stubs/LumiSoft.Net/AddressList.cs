// Stand-in for LumiSoft.Net's address list: the mailboxes of a From or To header.
using System;
using System.Collections.Generic;
using MimeKit;

namespace LumiSoft.Net
{
    public class AddressList
    {
        private InternetAddressList addresses;

        internal AddressList(InternetAddressList addresses)
        {
            this.addresses = addresses;
        }

        public MailboxAddress[] Mailboxes
        {
            get
            {
                List<MailboxAddress> mailboxes = new List<MailboxAddress>();
                foreach (MimeKit.MailboxAddress mailbox in addresses.Mailboxes)
                {
                    mailboxes.Add(new MailboxAddress(mailbox.Address));
                }
                return mailboxes.ToArray();
            }
        }

        /// <summary>The addresses as a header shows them, separated by commas.</summary>
        public string ToAddressListString()
        {
            return addresses.ToString();
        }
    }

    public class MailboxAddress
    {
        private string emailAddress;

        internal MailboxAddress(string emailAddress)
        {
            this.emailAddress = emailAddress;
        }

        public string EmailAddress
        {
            get { return emailAddress; }
        }
    }
}
