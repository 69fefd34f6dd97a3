/*
 * Folder choices are copied from MailManager.Folders once, when the dialog is built, so a folder
 * added later shows only after the dialog is reopened. The sender label text is both displayed and
 * reused as rule input.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MakeMyMail
{
    /// <summary>
    /// Moves a sender's INBOX mails to a chosen folder. MailManager moves mails on the server
    /// only through rules, so OK adds an active rule for the sender and runs the rules.
    /// </summary>
    public class MoveMail_dlg : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label m_pSender;
        private Label label2;
        private ComboBox m_pFolder;
        private Button m_pOk;
        private Button m_pCancel;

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
            this.label1 = new System.Windows.Forms.Label();
            this.m_pSender = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_pFolder = new System.Windows.Forms.ComboBox();
            this.m_pOk = new System.Windows.Forms.Button();
            this.m_pCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.Text = "Mails from:";
            //
            // m_pSender
            //
            this.m_pSender.Location = new System.Drawing.Point(98, 12);
            this.m_pSender.Name = "m_pSender";
            this.m_pSender.Size = new System.Drawing.Size(214, 16);
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(12, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.Text = "Move to:";
            //
            // m_pFolder
            //
            this.m_pFolder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_pFolder.Location = new System.Drawing.Point(98, 37);
            this.m_pFolder.Name = "m_pFolder";
            this.m_pFolder.Size = new System.Drawing.Size(214, 21);
            this.m_pFolder.TabIndex = 0;
            //
            // m_pOk
            //
            this.m_pOk.Location = new System.Drawing.Point(156, 72);
            this.m_pOk.Name = "m_pOk";
            this.m_pOk.Size = new System.Drawing.Size(75, 24);
            this.m_pOk.TabIndex = 1;
            this.m_pOk.Text = "OK";
            this.m_pOk.Click += new System.EventHandler(this.m_pOk_Click);
            //
            // m_pCancel
            //
            this.m_pCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pCancel.Location = new System.Drawing.Point(237, 72);
            this.m_pCancel.Name = "m_pCancel";
            this.m_pCancel.Size = new System.Drawing.Size(75, 24);
            this.m_pCancel.TabIndex = 2;
            this.m_pCancel.Text = "Cancel";
            //
            // MoveMail_dlg
            //
            this.AcceptButton = this.m_pOk;
            this.CancelButton = this.m_pCancel;
            this.ClientSize = new System.Drawing.Size(324, 108);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_pSender);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_pFolder);
            this.Controls.Add(this.m_pOk);
            this.Controls.Add(this.m_pCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MoveMail_dlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Move Mail";
            this.ResumeLayout(false);
        }

        private MailManager mailMan;

        public MoveMail_dlg(MailManager mailMan, string sender)
        {
            InitializeComponent();
            this.mailMan = mailMan;
            m_pSender.Text = sender;
            foreach (String folder in mailMan.Folders)
            {
                m_pFolder.Items.Add(folder);
            }
        }

        private void m_pOk_Click(object sender, EventArgs e)
        {
            // Without a selected folder, OK does nothing and the dialog stays open, because
            // DialogResult is set only below.
            if (m_pFolder.SelectedItem == null)
                return;
            // The sender text serves as both the rule's address and its name, and the last three
            // arguments are passed empty.
            mailMan.RuleManager.addRule(m_pSender.Text, m_pFolder.Text, m_pSender.Text, true, "", "", "");
            mailMan.runRules();
            // When the dialog is shown with ShowDialog, setting DialogResult closes it with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
