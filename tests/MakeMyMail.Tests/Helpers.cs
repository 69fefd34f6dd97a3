using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;
using Xunit;

namespace MakeMyMail.Tests
{
    /// <summary>
    /// A test's own working folder and IMAP user (a new, empty mailbox on the local server).
    /// MailManager reads and writes its files in the working folder, and its finalizer does too:
    /// Dispose keeps the finalizers of this test's managers from running later in another test's
    /// folder.
    /// </summary>
    public class WorkFolder : IDisposable
    {
        public const string Server = "127.0.0.1";
        public const int Port = 10143;
        public const string Password = "secret";
        public readonly string User = "u" + Guid.NewGuid().ToString("N");
        private readonly string previous = Environment.CurrentDirectory;
        private readonly List<MailManager> managers = new List<MailManager>();
        private readonly List<Form> forms = new List<Form>();

        public WorkFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "makemymail-tests", User);
            Directory.CreateDirectory(path);
            Environment.CurrentDirectory = path;
        }

        public MailManager Manager()
        {
            return Keep(new MailManager("mails.dat"));
        }

        /// <summary>A manager that has fetched from this test's mailbox.</summary>
        public MailManager Fetched()
        {
            MailManager manager = Manager();
            manager.getNewMails(Server, Port, User, Password);
            return manager;
        }

        /// <summary>Runs the manager's finalizer now, as the end of a run does.</summary>
        public void Save(MailManager manager)
        {
            typeof(MailManager).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);
            GC.SuppressFinalize(manager);
        }

        /// <summary>The main window, shown, once its splash screen has closed by itself.</summary>
        public imap_client_app.frm_Main Window()
        {
            imap_client_app.frm_Main form = new imap_client_app.frm_Main();
            forms.Add(form);
            Keep((MailManager)Field(form, "mailMan"));
            form.Show();
            Assert.True(Pump(() => OpenForm("SplashScreen_dlg")), "no splash screen");
            Assert.True(Pump(() => !OpenForm("SplashScreen_dlg") && form.Controls["m_pGo"].CanSelect), "the splash screen stays");
            return form;
        }

        public void Dispose()
        {
            forms.ForEach(form => form.Close());
            managers.ForEach(GC.SuppressFinalize);
            Environment.CurrentDirectory = previous;
        }

        private MailManager Keep(MailManager manager)
        {
            managers.Add(manager);
            return manager;
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Runs this thread's messages until the condition holds, at most 20 seconds.</summary>
        public static bool Pump(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
            return true;
        }

        private static bool OpenForm(string typeName)
        {
            return Application.OpenForms.Cast<Form>().Any(form => form.GetType().Name == typeName);
        }

        /// <summary>Runs the action, closing the message boxes it shows; returns their captions.</summary>
        public static List<string> ClosingMessageBoxes(Action action)
        {
            return Answering("MessageBoxForm", box => box.Close(), action);
        }

        /// <summary>Runs the action, answering each form of the type that it opens; returns their captions.</summary>
        public static List<string> Answering(string typeName, Action<Form> answer, Action action)
        {
            List<string> captions = new List<string>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == typeName).ToList())
                    {
                        captions.Add(form.Text);
                        answer(form);
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }
    }

    /// <summary>Puts mails on the local IMAP server and reads what it holds, with MailKit.</summary>
    public static class Imap
    {
        public static MimeMessage Message(string from, string subject, string body = "text")
        {
            MimeMessage message = new MimeMessage();
            message.From.Add(MailboxAddress.Parse(from));
            message.To.Add(MailboxAddress.Parse("alice@example.com"));
            message.Subject = subject;
            message.Body = new TextPart("plain") { Text = body };
            return message;
        }

        public static void Append(string user, string folder, params MimeMessage[] messages)
        {
            using (ImapClient client = Open(user))
            {
                foreach (MimeMessage message in messages)
                    client.GetFolder(folder).Append(message);
            }
        }

        /// <summary>Creates parent.name, INBOX.name by default.</summary>
        public static void CreateFolder(string user, string name, string parent = "INBOX")
        {
            using (ImapClient client = Open(user))
                client.GetFolder(parent).Create(name, true);
        }

        public static void DeleteFolder(string user, string folder)
        {
            using (ImapClient client = Open(user))
                client.GetFolder(folder).Delete();
        }

        public static List<string> Folders(string user)
        {
            using (ImapClient client = Open(user))
                return client.GetFolders(client.PersonalNamespaces[0]).Select(folder => folder.FullName).ToList();
        }

        public static List<string> Subjects(string user, string folder)
        {
            using (ImapClient client = Open(user))
            {
                IMailFolder mailFolder = client.GetFolder(folder);
                mailFolder.Open(FolderAccess.ReadOnly);
                if (mailFolder.Count == 0)
                    return new List<string>();
                return mailFolder.Fetch(0, -1, new FetchRequest(MessageSummaryItems.Envelope)).Select(summary => summary.Envelope.Subject).OrderBy(s => s).ToList();
            }
        }

        private static ImapClient Open(string user)
        {
            ImapClient client = new ImapClient();
            client.Connect(WorkFolder.Server, WorkFolder.Port, SecureSocketOptions.None);
            client.Authenticate(user, WorkFolder.Password);
            return client;
        }
    }
}
