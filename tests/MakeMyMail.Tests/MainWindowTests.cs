/*
 * The tests drive the main window as a user would: they set its controls, found by name, and click
 * its buttons and menu items, reaching private fields such as mailMan and refreshThread by
 * reflection. Window() returns a form whose splash screen has closed. Go fills the server fields,
 * clicks Go and pumps messages until the fetch thread has ended. Message boxes and dialogs that a
 * step opens are closed or answered by a timer that runs during the step, so their captions can be
 * checked. Some tests first write mails.dat through a saved manager to show what the window loads
 * at start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MimeKit;
using Xunit;

namespace MakeMyMail.Tests
{
    public class MainWindowTests
    {
        private static TreeNode Root(Form form)
        {
            // The folders are children of the tree's first root node, and each node's Tag holds
            // the full folder name.
            return ((TreeView)form.Controls["m_pFolders"]).Nodes[0];
        }

        /// <summary>
        /// The fetch runs on refreshThread. Go waits on it by pumping this thread's messages and
        /// not by joining it, so the work that the fetch leaves to the window's thread can run. The
        /// assert fails if the thread has not ended within Pump's 20 seconds.
        /// </summary>
        private static void Go(WorkFolder work, imap_client_app.frm_Main form, int port, string password)
        {
            form.Controls["m_pServer"].Text = WorkFolder.Server;
            ((NumericUpDown)form.Controls["m_pPort"]).Value = port;
            form.Controls["m_pUserName"].Text = work.User;
            form.Controls["m_pPassword"].Text = password;
            ((Button)form.Controls["m_pGo"]).PerformClick();
            Assert.True(WorkFolder.Pump(() => !((System.Threading.Thread)WorkFolder.Field(form, "refreshThread")).IsAlive));
        }

        [Fact]
        public void StartShowsTheFoldersOfMailsDat()
        {
            using (WorkFolder work = new WorkFolder())
            {
                Imap.CreateFolder(work.User, "Work");
                // No Go is clicked in this test, so the tree that the window shows can only come
                // from the mails.dat written here.
                work.Save(work.Fetched());

                imap_client_app.frm_Main form = work.Window();

                Assert.Equal("MakeMyMail", form.Text);
                // The folders are sorted because the test checks which folders are shown, not
                // their order.
                Assert.Equal(new[] { "INBOX", "INBOX.Work" }, Root(form).Nodes.Cast<TreeNode>().Select(node => (string)node.Tag).OrderBy(tag => tag));
            }
        }

        [Fact]
        public void GoFetchesAllMailsFirstThenOnlyNewOnes()
        {
            using (WorkFolder work = new WorkFolder())
            {
                Imap.CreateFolder(work.User, "Work");
                Imap.Append(work.User, "INBOX", Imap.Message("bob@example.com", "one"), Imap.Message("carol@example.com", "two"));
                Imap.Append(work.User, "INBOX.Work", Imap.Message("bob@example.com", "three"));
                imap_client_app.frm_Main form = work.Window();
                MailManager manager = (MailManager)WorkFolder.Field(form, "mailMan");

                Go(work, form, WorkFolder.Port, WorkFolder.Password);
                // INBOX is listed after its subfolder, and stands once, with Work under it.
                TreeNode inbox = Root(form).Nodes.Cast<TreeNode>().Single();
                Assert.Equal("INBOX", inbox.Tag);
                Assert.Equal("INBOX.Work", inbox.Nodes.Cast<TreeNode>().Single().Tag);
                // The first Go fetches every mail already on the server: two in INBOX and one in
                // INBOX.Work.
                Assert.Equal(2, manager.Mails["INBOX"].Count);
                Assert.Single(manager.Mails["INBOX.Work"]);
                Assert.True(System.IO.File.Exists("mails.dat"));

                Imap.Append(work.User, "INBOX", Imap.Message("dave@example.com", "four"));
                Go(work, form, WorkFolder.Port, WorkFolder.Password);
                // Three subjects and no more show that the second Go added only "four" and did not
                // fetch "one" and "two" again.
                Assert.Equal(new[] { "four", "one", "two" }, manager.Mails["INBOX"].Select(mail => mail.Subject).OrderBy(s => s));
                Assert.Single(manager.Mails["INBOX.Work"]);

                // INBOX.Work, deleted while it has a subfolder, is listed but cannot be selected: it
                // keeps its cached mail, and INBOX, listed after it, is still fetched.
                Imap.CreateFolder(work.User, "Sub", "INBOX.Work");
                Imap.DeleteFolder(work.User, "INBOX.Work");
                Imap.Append(work.User, "INBOX", Imap.Message("erin@example.com", "five"));
                Go(work, form, WorkFolder.Port, WorkFolder.Password);
                // The four are "one", "two", "four" and "five", so the folder that cannot be
                // selected did not stop the fetch of INBOX.
                Assert.Equal(4, manager.Mails["INBOX"].Count);
                Assert.Single(manager.Mails["INBOX.Work"]);
            }
        }

        [Fact]
        public void ApplyRulesRightAfterGoMovesTheSendersMails()
        {
            using (WorkFolder work = new WorkFolder())
            {
                Imap.CreateFolder(work.User, "Work");
                Imap.Append(work.User, "INBOX", Imap.Message("bob@example.com", "one"), Imap.Message("carol@example.com", "two"));
                imap_client_app.frm_Main form = work.Window();
                MailManager manager = (MailManager)WorkFolder.Field(form, "mailMan");
                Go(work, form, WorkFolder.Port, WorkFolder.Password);
                // The rule is added straight to the rule manager, so no dialog takes part. Its
                // arguments are given as the test needs them.
                manager.RuleManager.addRule("bob@example.com", "INBOX.Work", "bob", true, "", "", "");

                // Go leaves no folder selected in the rebuilt tree.
                ((Button)WorkFolder.Field(form, "runRules")).PerformClick();

                // Only bob's mail "one" reached INBOX.Work on the server. carol's mail matched no
                // rule.
                Assert.Equal(new[] { "one" }, Imap.Subjects(work.User, "INBOX.Work"));
                // With no folder selected, running the rules fills no message list.
                Assert.Empty(((ListView)form.Controls["m_pMessagesList"]).Items);
            }
        }

        [Fact]
        public void AWrongPasswordShowsTheErrorAndAServerThatIsDownNothing()
        {
            using (WorkFolder work = new WorkFolder())
            {
                imap_client_app.frm_Main form = work.Window();
                // A refused login shows exactly one message box, captioned "Error", which the
                // helper closes.
                Assert.Equal(new[] { "Error" }, WorkFolder.ClosingMessageBoxes(() => Go(work, form, WorkFolder.Port, "wrong")));
                // A second Go while the first fetch waits on the window's thread starts no second fetch.
                ((Button)form.Controls["m_pGo"]).PerformClick();
                // The sleep runs no messages, so the click happens while the first fetch is still
                // waiting.
                System.Threading.Thread.Sleep(200);
                // One caption here, not two, shows that the click just above started no fetch of
                // its own.
                Assert.Equal(new[] { "Error" }, WorkFolder.ClosingMessageBoxes(() => Go(work, form, WorkFolder.Port, "wrong")));
                // Nothing listens on port 1, so the connection fails and no message box is shown.
                Assert.Empty(WorkFolder.ClosingMessageBoxes(() => Go(work, form, 1, WorkFolder.Password)));
                // None of these Go clicks succeeded, so no folder was added to the tree.
                Assert.Empty(Root(form).Nodes);

                Imap.Append(work.User, "INBOX", Imap.Message("bob@example.com", "one"));
                Go(work, form, WorkFolder.Port, WorkFolder.Password);
                // A correct login after the failures still works and fills the tree.
                Assert.Equal("INBOX", Root(form).Nodes[0].Tag);
            }
        }

        /// <summary>Selects the folder's node, closing the error box of a fetch made offline.</summary>
        private static void Select(imap_client_app.frm_Main form, TreeNode folder)
        {
            // Selecting a node starts a fetch on refreshThread. Offline it fails, and the error
            // box it shows is closed here while the pump waits for the thread to end.
            WorkFolder.ClosingMessageBoxes(() =>
            {
                ((TreeView)form.Controls["m_pFolders"]).SelectedNode = folder;
                Assert.True(WorkFolder.Pump(() => !((System.Threading.Thread)WorkFolder.Field(form, "refreshThread")).IsAlive));
            });
        }

        [Fact]
        public void RenameFolderRenamesItsSubfoldersInTheTreeTheCacheAndOnTheServer()
        {
            using (WorkFolder work = new WorkFolder())
            {
                Imap.CreateFolder(work.User, "Work");
                Imap.CreateFolder(work.User, "Sub", "INBOX.Work");
                Imap.Append(work.User, "INBOX.Work.Sub", Imap.Message("bob@example.com", "one"));
                work.Save(work.Fetched());
                imap_client_app.frm_Main form = work.Window();
                MailManager manager = (MailManager)WorkFolder.Field(form, "mailMan");
                // Answering types "Old" into the folder dialog and clicks OK while the rename menu
                // item's click is running.
                Action rename = () => WorkFolder.Answering("wfrm_Folder", dialog =>
                {
                    dialog.Controls["m_pFolder"].Text = "Old";
                    ((Button)dialog.Controls["m_pOk"]).PerformClick();
                }, ((MenuItem)WorkFolder.Field(form, "menuItem_RenameFolder")).PerformClick);

                // Offline the folder is neither renamed nor deleted, in the cache or in the tree.
                TreeNode offline = Root(form).Nodes.Cast<TreeNode>().Single(node => (string)node.Tag == "INBOX.Work");
                Select(form, offline);
                rename();
                ((MenuItem)WorkFolder.Field(form, "menuItem_DeleteFolder")).PerformClick();
                // The Tag is unchanged and the node is still in a tree, so the rename and the
                // delete made offline changed nothing.
                Assert.Equal("INBOX.Work", offline.Tag);
                Assert.NotNull(offline.TreeView);

                Go(work, form, WorkFolder.Port, WorkFolder.Password);
                // Go rebuilds the tree, so the node is found again. INBOX is the first folder and
                // INBOX.Work its first child.
                TreeNode folder = Root(form).Nodes[0].Nodes[0];
                Select(form, folder);
                rename();

                // The subfolder's Tag follows the new name. The next two asserts show the same for
                // the cached mails and for the server.
                Assert.Equal(new[] { "INBOX.Old", "INBOX.Old.Sub" }, new[] { folder.Tag, folder.Nodes[0].Tag });
                Assert.Equal(new[] { "one" }, manager.Mails["INBOX.Old.Sub"].Select(mail => mail.Subject));
                Assert.Equal(new[] { "INBOX", "INBOX.Old", "INBOX.Old.Sub" }, Imap.Folders(work.User).OrderBy(f => f));
            }
        }

        [Fact]
        public void SelectingAMailShowsItsFieldsBodyAndAttachment()
        {
            using (WorkFolder work = new WorkFolder())
            {
                BodyBuilder body = new BodyBuilder { TextBody = "the body" };
                // The test compares these bytes with the attachment item's Tag at the end, so they
                // must come through the message unchanged.
                body.Attachments.Add("data.bin", new byte[] { 0, 1, 2, 255 });
                MimeMessage message = Imap.Message("Bob <bob@example.com>", "with attachment");
                message.Body = body.ToMessageBody();
                Imap.Append(work.User, "INBOX", message);
                imap_client_app.frm_Main form = work.Window();
                Go(work, form, WorkFolder.Port, WorkFolder.Password);

                TreeView tree = (TreeView)form.Controls["m_pFolders"];
                tree.SelectedNode = Root(form).Nodes[0];
                ListView list = (ListView)form.Controls["m_pMessagesList"];
                // The message list is filled after the selection, so the test pumps until the item
                // appears.
                Assert.True(WorkFolder.Pump(() => list.Items.Count == 1));
                // The first column shows only the sender's address, without the display name
                // "Bob", and the second the subject.
                Assert.Equal(new[] { "bob@example.com", "with attachment" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(2).Select(item => item.Text));
                list.Items[0].Selected = true;
                // One pump runs the messages that are pending, so the selection handler fills the
                // fields before they are read.
                WorkFolder.Pump(() => true);

                Assert.Equal("bob@example.com", form.Controls["mt_From"].Text);
                Assert.Equal("alice@example.com", form.Controls["mt_To"].Text);
                Assert.Equal("with attachment", form.Controls["mt_Subject"].Text);
                Assert.Equal("the body", form.Controls["m_pBody"].Text);
                ListViewItem attachment = ((ListView)form.Controls["listView1"]).Items.Cast<ListViewItem>().Single();
                Assert.Equal("data.bin", attachment.Text);
                // The attachment item's Tag holds the decoded content, not the encoded text of the
                // message.
                Assert.Equal(new byte[] { 0, 1, 2, 255 }, (byte[])attachment.Tag);
            }
        }
    }
}
