/*
 * The constructor copies the folder names into the destination list. fill rebuilds the rule list
 * from the manager by index. Add and Delete change the manager, save the rules, then call fill
 * again so the view matches the stored rules. The constructor does not call fill, so the caller
 * must call it for existing rules to appear.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MakeMyMail
{
    /// <summary>
    /// Lists, adds and deletes the sender rules of a MailManager's RuleManager.
    /// </summary>
    public class RuleConfigurator_dlg : Form
    {
        private System.ComponentModel.IContainer components;
        private ListView m_pRules;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox m_pName;
        private TextBox m_pSender;
        private ComboBox m_pFolder;
        private CheckBox m_pActive;
        private Button m_pAdd;
        private Button m_pDelete;
        private Button m_pClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_pRules = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_pName = new System.Windows.Forms.TextBox();
            this.m_pSender = new System.Windows.Forms.TextBox();
            this.m_pFolder = new System.Windows.Forms.ComboBox();
            this.m_pActive = new System.Windows.Forms.CheckBox();
            this.m_pAdd = new System.Windows.Forms.Button();
            this.m_pDelete = new System.Windows.Forms.Button();
            this.m_pClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // m_pRules
            //
            this.m_pRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.m_pRules.FullRowSelect = true;
            this.m_pRules.HideSelection = false;
            this.m_pRules.Location = new System.Drawing.Point(12, 12);
            this.m_pRules.MultiSelect = false;
            this.m_pRules.Name = "m_pRules";
            this.m_pRules.Size = new System.Drawing.Size(460, 160);
            this.m_pRules.TabIndex = 0;
            this.m_pRules.View = System.Windows.Forms.View.Details;
            //
            // columnHeader1
            //
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 110;
            //
            // columnHeader2
            //
            this.columnHeader2.Text = "Sender";
            this.columnHeader2.Width = 160;
            //
            // columnHeader3
            //
            this.columnHeader3.Text = "Folder";
            this.columnHeader3.Width = 130;
            //
            // columnHeader4
            //
            this.columnHeader4.Text = "Active";
            this.columnHeader4.Width = 50;
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(12, 184);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 16);
            this.label1.Text = "Name";
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(128, 184);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(150, 16);
            this.label2.Text = "Sender address";
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(284, 184);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 16);
            this.label3.Text = "Destination folder";
            //
            // m_pName
            //
            this.m_pName.Location = new System.Drawing.Point(12, 203);
            this.m_pName.Name = "m_pName";
            this.m_pName.Size = new System.Drawing.Size(110, 20);
            this.m_pName.TabIndex = 1;
            //
            // m_pSender
            //
            this.m_pSender.Location = new System.Drawing.Point(128, 203);
            this.m_pSender.Name = "m_pSender";
            this.m_pSender.Size = new System.Drawing.Size(150, 20);
            this.m_pSender.TabIndex = 2;
            //
            // m_pFolder
            //
            this.m_pFolder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_pFolder.Location = new System.Drawing.Point(284, 203);
            this.m_pFolder.Name = "m_pFolder";
            this.m_pFolder.Size = new System.Drawing.Size(120, 21);
            this.m_pFolder.TabIndex = 3;
            //
            // m_pActive
            //
            this.m_pActive.Checked = true;
            this.m_pActive.Location = new System.Drawing.Point(410, 203);
            this.m_pActive.Name = "m_pActive";
            this.m_pActive.Size = new System.Drawing.Size(62, 20);
            this.m_pActive.TabIndex = 4;
            this.m_pActive.Text = "Active";
            //
            // m_pAdd
            //
            this.m_pAdd.Location = new System.Drawing.Point(12, 236);
            this.m_pAdd.Name = "m_pAdd";
            this.m_pAdd.Size = new System.Drawing.Size(90, 24);
            this.m_pAdd.TabIndex = 5;
            this.m_pAdd.Text = "Add";
            this.m_pAdd.Click += new System.EventHandler(this.m_pAdd_Click);
            //
            // m_pDelete
            //
            this.m_pDelete.Location = new System.Drawing.Point(108, 236);
            this.m_pDelete.Name = "m_pDelete";
            this.m_pDelete.Size = new System.Drawing.Size(90, 24);
            this.m_pDelete.TabIndex = 6;
            this.m_pDelete.Text = "Delete";
            this.m_pDelete.Click += new System.EventHandler(this.m_pDelete_Click);
            //
            // m_pClose
            //
            this.m_pClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_pClose.Location = new System.Drawing.Point(382, 236);
            this.m_pClose.Name = "m_pClose";
            this.m_pClose.Size = new System.Drawing.Size(90, 24);
            this.m_pClose.TabIndex = 7;
            this.m_pClose.Text = "Close";
            //
            // RuleConfigurator_dlg
            //
            this.CancelButton = this.m_pClose;
            this.ClientSize = new System.Drawing.Size(484, 272);
            this.Controls.Add(this.m_pRules);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_pName);
            this.Controls.Add(this.m_pSender);
            this.Controls.Add(this.m_pFolder);
            this.Controls.Add(this.m_pActive);
            this.Controls.Add(this.m_pAdd);
            this.Controls.Add(this.m_pDelete);
            this.Controls.Add(this.m_pClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RuleConfigurator_dlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Rules";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MailManager mailMan;

        public RuleConfigurator_dlg(MailManager mailMan)
        {
            InitializeComponent();
            this.mailMan = mailMan;
            foreach (String folder in mailMan.Folders)
            {
                m_pFolder.Items.Add(folder);
            }
        }

        /// <summary>
        /// Loads the rules into the list.
        /// </summary>
        public void fill()
        {
            // Clearing first lets fill run after every change; without it, each Add or Delete
            // would duplicate the existing rows.
            m_pRules.Items.Clear();
            RuleManager rules = mailMan.RuleManager;
            for (int i = 0; i < rules.getRulesCount(); i++)
            {
                Rule rule = rules.getRule(i);
                ListViewItem item = new ListViewItem(rule.rulename);
                item.SubItems.Add(rule.emailadr);
                item.SubItems.Add(rule.destfolder);
                // The Active column shows True or False, as bool.ToString gives it.
                item.SubItems.Add(rule.active.ToString());
                // The row keeps the rule's uid, which Delete unboxes as a Guid to tell the manager
                // which rule to remove.
                item.Tag = rule.uid;
                m_pRules.Items.Add(item);
            }
        }

        private void m_pAdd_Click(object sender, EventArgs e)
        {
            // A rule needs a destination folder chosen among the cached folders.
            if (m_pFolder.SelectedItem == null)
                return;
            // Name and sender are taken as typed, even when empty; only the folder is required.
            // Active defaults to checked, and the last three arguments are passed empty.
            mailMan.RuleManager.addRule(m_pSender.Text, m_pFolder.Text, m_pName.Text, m_pActive.Checked, "", "", "");
            // Saving before the refresh stores each change at once, not only when the dialog
            // closes.
            mailMan.RuleManager.saveRules();
            fill();
        }

        private void m_pDelete_Click(object sender, EventArgs e)
        {
            // With MultiSelect off, at most one row is selected; with none selected, Delete does
            // nothing.
            if (m_pRules.SelectedItems.Count > 0)
            {
                mailMan.RuleManager.delRule((Guid)m_pRules.SelectedItems[0].Tag);
                mailMan.RuleManager.saveRules();
                fill();
            }
        }
    }
}
