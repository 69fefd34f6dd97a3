using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MakeMyMail.Tests
{
    public class SendMailTests
    {
        [Fact]
        public void SendDeliversAPlainTextMailAndAnEmptyToShowsTheError()
        {
            // The local SMTP server keeps each mail it receives as a file in this Maildir folder.
            string received = Path.Combine(Environment.GetEnvironmentVariable("MAKEMYMAIL_SERVERS") ?? "/tmp/makemymail-servers", "sent", "new");
            // A unique subject picks this run's mail out of files that earlier runs may have left.
            string subject = "hello " + Guid.NewGuid();
            SendMail_dlg dialog = new SendMail_dlg();
            dialog.Show();
            dialog.Controls["m_pServer"].Text = "127.0.0.1";
            ((NumericUpDown)dialog.Controls["m_pPort"]).Value = 10025;
            dialog.Controls["m_pFrom"].Text = "alice@example.com";
            dialog.Controls["m_pSubject"].Text = subject;
            dialog.Controls["m_pBody"].Text = "first line";
            Button send = (Button)dialog.Controls["m_pSend"];

            // With no recipient, Send shows an Error box and the dialog stays visible.
            Assert.Equal(new[] { "Error" }, WorkFolder.ClosingMessageBoxes(send.PerformClick));
            Assert.True(dialog.Visible);

            dialog.Controls["m_pTo"].Text = "bob@example.com";
            send.PerformClick();
            // A successful send closes and disposes the dialog.
            Assert.True(dialog.IsDisposed);
            string[] mails = null;
            // Delivery can lag, so Pump is expected to return true once a file with the subject
            // exists. The assignment keeps the matches, and Single requires exactly one.
            Assert.True(WorkFolder.Pump(() => (mails = Directory.GetFiles(received).Select(File.ReadAllText).Where(mail => mail.Contains(subject)).ToArray()).Length > 0));
            Assert.Contains("From: alice@example.com", mails.Single());
            Assert.Contains("To: bob@example.com", mails.Single());
            Assert.Contains("first line", mails.Single());
        }
    }
}
