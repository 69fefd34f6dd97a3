/*
 * Send opens an SmtpClient for the typed server and port (1 to 65535, 25 by default) and sends the
 * four text fields as one plain message. The dialog closes only on success. Any exception is shown
 * in a message box and leaves the dialog open with its input intact.
 */
using System;
using System.Net.Mail;
using System.Windows.Forms;
using System.Drawing;

namespace MakeMyMail
{
    /// <summary>
    /// Sends one plain-text mail through an SMTP server.
    /// </summary>
    public class SendMail_dlg : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox m_pServer;
        private NumericUpDown m_pPort;
        private TextBox m_pFrom;
        private TextBox m_pTo;
        private TextBox m_pSubject;
        private TextBox m_pBody;
        private Button m_pSend;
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
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.m_pServer = new System.Windows.Forms.TextBox();
            this.m_pPort = new System.Windows.Forms.NumericUpDown();
            this.m_pFrom = new System.Windows.Forms.TextBox();
            this.m_pTo = new System.Windows.Forms.TextBox();
            this.m_pSubject = new System.Windows.Forms.TextBox();
            this.m_pBody = new System.Windows.Forms.TextBox();
            this.m_pSend = new System.Windows.Forms.Button();
            this.m_pCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_pPort)).BeginInit();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 16);
            this.label1.Text = "SMTP server";
            //
            // m_pServer
            //
            this.m_pServer.Location = new System.Drawing.Point(88, 12);
            this.m_pServer.Name = "m_pServer";
            this.m_pServer.Size = new System.Drawing.Size(300, 20);
            this.m_pServer.TabIndex = 0;
            //
            // m_pPort
            //
            this.m_pPort.Location = new System.Drawing.Point(394, 12);
            this.m_pPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.m_pPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_pPort.Name = "m_pPort";
            this.m_pPort.Size = new System.Drawing.Size(78, 20);
            this.m_pPort.TabIndex = 1;
            this.m_pPort.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 16);
            this.label2.Text = "From";
            //
            // m_pFrom
            //
            this.m_pFrom.Location = new System.Drawing.Point(88, 38);
            this.m_pFrom.Name = "m_pFrom";
            this.m_pFrom.Size = new System.Drawing.Size(384, 20);
            this.m_pFrom.TabIndex = 2;
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 16);
            this.label3.Text = "To";
            //
            // m_pTo
            //
            this.m_pTo.Location = new System.Drawing.Point(88, 64);
            this.m_pTo.Name = "m_pTo";
            this.m_pTo.Size = new System.Drawing.Size(384, 20);
            this.m_pTo.TabIndex = 3;
            //
            // label4
            //
            this.label4.Location = new System.Drawing.Point(12, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 16);
            this.label4.Text = "Subject";
            //
            // m_pSubject
            //
            this.m_pSubject.Location = new System.Drawing.Point(88, 90);
            this.m_pSubject.Name = "m_pSubject";
            this.m_pSubject.Size = new System.Drawing.Size(384, 20);
            this.m_pSubject.TabIndex = 4;
            //
            // label5
            //
            this.label5.Location = new System.Drawing.Point(12, 119);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 16);
            this.label5.Text = "Text";
            //
            // m_pBody
            //
            this.m_pBody.Location = new System.Drawing.Point(88, 116);
            this.m_pBody.Multiline = true;
            this.m_pBody.Name = "m_pBody";
            this.m_pBody.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_pBody.Size = new System.Drawing.Size(384, 200);
            this.m_pBody.TabIndex = 5;
            //
            // m_pSend
            //
            this.m_pSend.Location = new System.Drawing.Point(316, 326);
            this.m_pSend.Name = "m_pSend";
            this.m_pSend.Size = new System.Drawing.Size(75, 24);
            this.m_pSend.TabIndex = 6;
            this.m_pSend.Text = "Send";
            this.m_pSend.Click += new System.EventHandler(this.m_pSend_Click);
            //
            // m_pCancel
            //
            this.m_pCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pCancel.Location = new System.Drawing.Point(397, 326);
            this.m_pCancel.Name = "m_pCancel";
            this.m_pCancel.Size = new System.Drawing.Size(75, 24);
            this.m_pCancel.TabIndex = 7;
            this.m_pCancel.Text = "Cancel";
            //
            // SendMail_dlg
            //
            this.CancelButton = this.m_pCancel;
            this.ClientSize = new System.Drawing.Size(484, 362);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_pServer);
            this.Controls.Add(this.m_pPort);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_pFrom);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_pTo);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_pSubject);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.m_pBody);
            this.Controls.Add(this.m_pSend);
            this.Controls.Add(this.m_pCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendMail_dlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send Mail";
            ((System.ComponentModel.ISupportInitialize)(this.m_pPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public SendMail_dlg()
        {
            InitializeComponent();
        }

        private void m_pSend_Click(object sender, EventArgs e)
        {
            try
            {
                // The using block disposes the client, releasing its connection, before the form
                // closes.
                using (SmtpClient client = new SmtpClient(m_pServer.Text, (int)m_pPort.Value))
                {
                    client.Send(m_pFrom.Text, m_pTo.Text, m_pSubject.Text, m_pBody.Text);
                }
                Close();
            }
            catch (Exception x)
            {
                MessageBox.Show(this, "Error:" + x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
