/*
 * Rule handling is checked inside a WorkFolder that is disposed at the end of each case. Rules are
 * added and deleted through the configurator dialog, then read back by a fresh RuleManager. Rule
 * files other than rules.xml are merged in by initRules and removed once they are saved. runRules,
 * or the move dialog, moves a sender's INBOX mails on the local IMAP server, and this is checked
 * both on the server and in the manager's cached Mails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MakeMyMail.Tests
{
    public class RuleTests
    {
        [Fact]
        public void EditRulesAddsAndDeletesRulesKeptInRulesXml()
        {
            using (WorkFolder work = new WorkFolder())
            {
                // work.Fetched() gives a manager that has already fetched once; fill and Show run
                // before any control is touched.
                RuleConfigurator_dlg dialog = new RuleConfigurator_dlg(work.Fetched());
                dialog.fill();
                dialog.Show();
                // Controls are found by name in the dialog's top-level collection. Each add puts
                // one row in this list, and the row's second column holds the sender.
                ListView rules = (ListView)dialog.Controls["m_pRules"];
                ((ComboBox)dialog.Controls["m_pFolder"]).SelectedItem = "INBOX";
                foreach (string sender in new[] { "bob@example.com", "carol@example.com" })
                {
                    dialog.Controls["m_pName"].Text = sender;
                    dialog.Controls["m_pSender"].Text = sender;
                    ((Button)dialog.Controls["m_pAdd"]).PerformClick();
                }
                // Deleting the first row, bob's, must leave carol's rule as the only row.
                rules.Items[0].Selected = true;
                ((Button)dialog.Controls["m_pDelete"]).PerformClick();
                Assert.Equal("carol@example.com", rules.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
                dialog.Close();

                // A new RuleManager reads what the dialog saved, so a return of 0 with a single
                // rule shows that the delete was persisted and not only shown in the list.
                RuleManager next = new RuleManager();
                Assert.Equal(0, next.initRules());
                Assert.Equal(1, next.getRulesCount());
                Rule carol = next.getRule(0);
                // getRule looks up both by position and by uid, and both lookups must give the
                // same object.
                Assert.Same(carol, next.getRule(carol.uid));
                Assert.True(carol.active);
                Assert.Equal("INBOX", carol.destfolder);
            }
        }

        [Fact]
        public void OtherRuleFilesAreImportedOnceAndRemoved()
        {
            using (new WorkFolder())
            {
                // The rule is written to a separate XML file, not to rules.xml, so initRules has
                // to import it.
                Rule dave = new Rule(Guid.NewGuid(), "dave@example.com", "INBOX.Dave", "dave", true, "", "", "");
                new XmlFileSerializer<List<Rule>>().Serialize("other.xml", new List<Rule> { dave });

                // While rules.xml cannot be written, the file imported stays.
                Directory.CreateDirectory("rules.xml");
                // A directory named rules.xml makes saving fail. initRules then returns 2 after a
                // single message box captioned Error, which ClosingMessageBoxes dismisses and
                // reports.
                Assert.Equal(new[] { "Error" }, WorkFolder.ClosingMessageBoxes(() => Assert.Equal(2, new RuleManager().initRules())));
                Assert.True(File.Exists("other.xml"));
                Directory.Delete("rules.xml");

                // Once the directory is removed, the import succeeds and dave's rule is found by
                // its uid. other.xml is then deleted, so a later load cannot import it a second
                // time.
                RuleManager rules = new RuleManager();
                Assert.Equal(1, rules.initRules()); // no rules.xml yet
                Assert.Equal("dave@example.com", rules.getRule(dave.uid).emailadr);
                Assert.False(File.Exists("other.xml"));
                // delRule returns false for a uid that matches no rule.
                Assert.False(rules.delRule(Guid.NewGuid()));

                // broken.xml is valid XML but not a rule list. The next load returns 3, keeps only
                // dave's rule and leaves broken.xml on disk.
                File.WriteAllText("broken.xml", "<nothing/>");
                RuleManager next = new RuleManager();
                Assert.Equal(3, next.initRules());
                Assert.Equal(1, next.getRulesCount());
                Assert.True(File.Exists("broken.xml"));
            }
        }

        [Fact]
        public void ApplyRulesMovesASendersInboxMailsOnTheServer()
        {
            using (WorkFolder work = new WorkFolder())
            {
                // Three mails from two senders go straight into the server's INBOX, bypassing the
                // client.
                Imap.Append(work.User, "INBOX", Imap.Message("bob@example.com", "one"), Imap.Message("carol@example.com", "two"), Imap.Message("bob@example.com", "three"));
                // Before the first fetch there is no INBOX to sort: the rules do nothing.
                MailManager unfetched = work.Manager();
                unfetched.RuleManager.addRule("bob@example.com", "INBOX.Bob", "bob", true, "", "", "");
                unfetched.runRules();
                MailManager manager = work.Fetched();
                // Carol's rule is inactive, so her mail stays in INBOX and no INBOX.Carol list
                // appears in Mails.
                manager.RuleManager.addRule("carol@example.com", "INBOX.Carol", "carol", false, "", "", "");
                // Bob's rule is added again with different letter case. Each of his two mails must
                // still end up in INBOX.Bob exactly once.
                manager.RuleManager.addRule("Bob@Example.com", "INBOX.Bob", "bob", true, "", "", "");

                manager.runRules();

                // runRules updates the cached INBOX list as well as the server.
                Assert.Equal(new[] { "two" }, manager.Mails["INBOX"].Select(mail => mail.Subject));
                Assert.Equal(new[] { "one", "three" }, Imap.Subjects(work.User, "INBOX.Bob"));
                Assert.Equal(new[] { "two" }, Imap.Subjects(work.User, "INBOX"));
                // A new fetch is needed before INBOX.Bob shows up in Mails. The order of its mails
                // is not fixed, hence the sort.
                manager.getNewMails(WorkFolder.Server, WorkFolder.Port, work.User, WorkFolder.Password);
                Assert.Equal(new[] { "one", "three" }, manager.Mails["INBOX.Bob"].Select(mail => mail.Subject).OrderBy(s => s));
                Assert.False(manager.Mails.ContainsKey("INBOX.Carol"));
            }
        }

        [Fact]
        public void MoveMailMovesTheSendersMailsThroughARule()
        {
            using (WorkFolder work = new WorkFolder())
            {
                Imap.CreateFolder(work.User, "Work");
                Imap.Append(work.User, "INBOX", Imap.Message("bob@example.com", "one"), Imap.Message("carol@example.com", "two"), Imap.Message("bob@example.com", "three"));
                MailManager manager = work.Fetched();
                // "move mail" with no mail selected in the window opens nothing.
                ((MenuItem)WorkFolder.Field(work.Window(), "menuItem1")).PerformClick();
                // The dialog is opened directly for bob's address. Choosing INBOX.Work and
                // pressing OK moves his two mails and records a rule.
                MoveMail_dlg dialog = new MoveMail_dlg(manager, "bob@example.com");
                dialog.Show();

                ((ComboBox)dialog.Controls["m_pFolder"]).SelectedItem = "INBOX.Work";
                ((Button)dialog.Controls["m_pOk"]).PerformClick();

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(new[] { "one", "three" }, Imap.Subjects(work.User, "INBOX.Work"));
                Assert.Equal(new[] { "two" }, Imap.Subjects(work.User, "INBOX"));
                // The move is kept as the manager's first rule, with the chosen folder as its
                // destination.
                Assert.Equal("INBOX.Work", manager.RuleManager.getRule(0).destfolder);
                dialog.Close();
            }
        }
    }
}
