/*
 * OK and Cancel only set DialogResult, and Enter and Esc trigger them through AcceptButton and
 * CancelButton. The caller reads wp_Folder afterwards. It returns the typed text unchecked, so an
 * empty name comes back as is.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace imap_client_app
{
    /// <summary>
    /// Asks for the name of a new or renamed folder.
    /// </summary>
    public class wfrm_Folder : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox m_pFolder;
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
            this.m_pFolder = new System.Windows.Forms.TextBox();
            this.m_pOk = new System.Windows.Forms.Button();
            this.m_pCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 16);
            this.label1.Text = "Folder name:";
            //
            // m_pFolder
            //
            this.m_pFolder.Location = new System.Drawing.Point(12, 28);
            this.m_pFolder.Name = "m_pFolder";
            this.m_pFolder.Size = new System.Drawing.Size(260, 20);
            this.m_pFolder.TabIndex = 0;
            //
            // m_pOk
            //
            this.m_pOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_pOk.Location = new System.Drawing.Point(116, 60);
            this.m_pOk.Name = "m_pOk";
            this.m_pOk.Size = new System.Drawing.Size(75, 24);
            this.m_pOk.TabIndex = 1;
            this.m_pOk.Text = "OK";
            //
            // m_pCancel
            //
            this.m_pCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pCancel.Location = new System.Drawing.Point(197, 60);
            this.m_pCancel.Name = "m_pCancel";
            this.m_pCancel.Size = new System.Drawing.Size(75, 24);
            this.m_pCancel.TabIndex = 2;
            this.m_pCancel.Text = "Cancel";
            //
            // wfrm_Folder
            //
            this.AcceptButton = this.m_pOk;
            this.CancelButton = this.m_pCancel;
            this.ClientSize = new System.Drawing.Size(284, 96);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_pFolder);
            this.Controls.Add(this.m_pOk);
            this.Controls.Add(this.m_pCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "wfrm_Folder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Folder";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public wfrm_Folder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The folder name typed in.
        /// </summary>
        public string wp_Folder
        {
            get { return m_pFolder.Text; }
        }
    }
}
