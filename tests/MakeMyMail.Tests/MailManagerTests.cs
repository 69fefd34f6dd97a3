/*
 * Each test gets a new, empty mailbox and working folder from WorkFolder, fills the server with
 * the Imap helpers, and then drives MailManager directly. Every test checks both sides: the
 * manager's cached Mails and Folders, and what MailKit reads back from the server. The delete test
 * follows an offline run through a saved mails.dat and changes.dat, and the next fetch replays the
 * change. The folder test shows that create, rename and delete act on the server at once and that
 * the cache follows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MakeMyMail.Tests
{
    public class MailManagerTests
    {
        /// <summary>
        /// The subjects are sorted so that the comparison does not depend on the order in which the
        /// manager stores a folder's mails.
        /// </summary>
        private static IEnumerable<string> Subjects(MailManager manager, string folder)
        {
            return manager.Mails[folder].Select(mail => mail.Subject).OrderBy(s => s);
        }

        [Fact]
        public void DeleteOnlineRemovesTheMailOnTheServer()
        {
            using (WorkFolder work = new WorkFolder())
            {
                Imap.Append(work.User, "INBOX", Imap.Message("bob@example.com", "one"), Imap.Message("bob@example.com", "two"));
                MailManager manager = work.Fetched();

                // deleteMail takes a folder and a UID, so the UID is read from the cached mail
                // that the fetch produced.
                manager.deleteMail("INBOX", manager.Mails["INBOX"].Single(mail => mail.Subject == "one").UID);

                Assert.Equal(new[] { "two" }, Subjects(manager, "INBOX"));
                Assert.Equal(new[] { "two" }, Imap.Subjects(work.User, "INBOX"));
            }
        }

        [Fact]
        public void DeleteOfflineIsQueuedInChangesDatForTheNextConnection()
        {
            using (WorkFolder work = new WorkFolder())
            {
                Imap.CreateFolder(work.User, "Archive");
                Imap.Append(work.User, "INBOX", Imap.Message("bob@example.com", "note"), Imap.Message("bob@example.com", "second note"));
                Imap.Append(work.User, "INBOX.Archive", Imap.Message("bob@example.com", "one"), Imap.Message("bob@example.com", "two"));
                // Save runs the finalizer of a manager that has fetched, which writes mails.dat.
                // The manager made next reads that file and never connects, so it works offline.
                work.Save(work.Fetched());
                MailManager offline = work.Manager();
                int uid = offline.Mails["INBOX.Archive"].Single(mail => mail.Subject == "one").UID;
                // UIDs count per folder, so a mail in INBOX holds the same UID. The later checks
                // on INBOX show that the queued delete is bound to its folder and not to the bare
                // UID.
                Assert.Contains(offline.Mails["INBOX"], mail => mail.UID == uid);

                offline.deleteMail("INBOX.Archive", uid);
                // Saving the offline manager writes the queued delete to changes.dat, which
                // loadChanges reads back as (uid, true) under INBOX.Archive.
                work.Save(offline);

                Assert.Equal(new KeyValuePair<int, bool>(uid, true), offline.loadChanges("changes.dat")["INBOX.Archive"].Single());
                // Until a manager connects, the server still holds both mails.
                Assert.Equal(new[] { "one", "two" }, Imap.Subjects(work.User, "INBOX.Archive"));
                // This fetch replays the queued delete on the server before the cache is checked,
                // so both the server and the new cache lose "one".
                MailManager next = work.Fetched();
                Assert.Equal(new[] { "two" }, Imap.Subjects(work.User, "INBOX.Archive"));
                Assert.Equal(new[] { "two" }, Subjects(next, "INBOX.Archive"));
                Assert.Equal(new[] { "note", "second note" }, Imap.Subjects(work.User, "INBOX"));
                Assert.Equal(new[] { "note", "second note" }, Subjects(next, "INBOX"));

                // With mails.dat lost, the change still queued for INBOX.Archive stops no fetch.
                File.Delete("mails.dat");
                Assert.Equal(new[] { "two" }, Subjects(work.Fetched(), "INBOX.Archive"));
            }
        }

        [Fact]
        public void FoldersAreAddedRenamedAndDeletedOnTheServerAndInTheCache()
        {
            using (WorkFolder work = new WorkFolder())
            {
                MailManager manager = work.Fetched();
                TreeView tree = new TreeView();
                TreeNode inbox = new TreeNode("INBOX");
                tree.Nodes.Add(inbox);
                tree.SelectedNode = inbox;

                manager.createFolder("INBOX", "Projects", tree);
                // An empty parent makes a top-level folder. A parent of INBOX gives the full name
                // "INBOX.Projects", with "." as the separator, which is also the new tree node's
                // Tag.
                manager.createFolder("", "Top", tree);
                Assert.Equal("INBOX.Projects", inbox.Nodes[0].Tag);
                Assert.Equal(new[] { "INBOX", "INBOX.Projects", "Top" }, Imap.Folders(work.User).OrderBy(f => f));

                Imap.Append(work.User, "INBOX.Projects", Imap.Message("bob@example.com", "one"), Imap.Message("bob@example.com", "two"));
                // This fetch caches the two mails under INBOX.Projects first, so the fetch after
                // the rename shows that the cached mails followed the new name.
                manager.getNewMails(WorkFolder.Server, WorkFolder.Port, work.User, WorkFolder.Password);
                manager.renameFolder("INBOX.Projects", "INBOX.Old");
                manager.getNewMails(WorkFolder.Server, WorkFolder.Port, work.User, WorkFolder.Password);
                Assert.Equal(new[] { "one", "two" }, Subjects(manager, "INBOX.Old"));
                Assert.Equal(new[] { "INBOX", "INBOX.Old", "Top" }, Imap.Folders(work.User).OrderBy(f => f));

                manager.deleteFolder("INBOX.Old");
                Assert.Equal(new[] { "INBOX", "Top" }, Imap.Folders(work.User).OrderBy(f => f));
                // deleteFolder removes the folder from the manager's Folders as well as from the
                // server.
                Assert.Equal(new[] { "INBOX", "Top" }, manager.Folders.OrderBy(f => f));

                // A folder made again under a deleted one's name is fetched from its first UID.
                manager.createFolder("INBOX", "Old", tree);
                Imap.Append(work.User, "INBOX.Old", Imap.Message("bob@example.com", "three"));
                manager.getNewMails(WorkFolder.Server, WorkFolder.Port, work.User, WorkFolder.Password);
                // Only "three" is found, so nothing cached under the old INBOX.Old remains once
                // the name is used again.
                Assert.Equal(new[] { "three" }, Subjects(manager, "INBOX.Old"));
            }
        }
    }
}
