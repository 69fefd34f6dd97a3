namespace imap_client_app
{
	partial class frm_Main
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_Main));
            this.m_pFolders = new System.Windows.Forms.TreeView();
            this.m_pGo = new System.Windows.Forms.Button();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem_NewFolder = new System.Windows.Forms.MenuItem();
            this.menuItem_DeleteFolder = new System.Windows.Forms.MenuItem();
            this.menuItem_RenameFolder = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.m_pMessagesList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.mt_To = new System.Windows.Forms.Label();
            this.wLabel9 = new System.Windows.Forms.Label();
            this.mt_Subject = new System.Windows.Forms.Label();
            this.wLabel7 = new System.Windows.Forms.Label();
            this.wLabel6 = new System.Windows.Forms.Label();
            this.m_pBody = new System.Windows.Forms.TextBox();
            this.mt_From = new System.Windows.Forms.Label();
            this.wLabel4 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.wLabel3 = new System.Windows.Forms.Label();
            this.wLabel2 = new System.Windows.Forms.Label();
            this.wLabel1 = new System.Windows.Forms.Label();
            this.m_pPassword = new System.Windows.Forms.TextBox();
            this.m_pUserName = new System.Windows.Forms.TextBox();
            this.m_pServer = new System.Windows.Forms.TextBox();
            this.contextMenu_SaveAttachment = new System.Windows.Forms.ContextMenu();
            this.menuItem_SaveToFile = new System.Windows.Forms.MenuItem();
            this.m_pPort = new System.Windows.Forms.NumericUpDown();
            this.m_pSSL = new System.Windows.Forms.CheckBox();
            this.runRules = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.contextMenu2 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.button2 = new System.Windows.Forms.Button();
            this.statusPictureBox = new System.Windows.Forms.PictureBox();
            this.button3 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_pPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pFolders
            // 
            this.m_pFolders.HideSelection = false;
            this.m_pFolders.Location = new System.Drawing.Point(8, 58);
            this.m_pFolders.Name = "m_pFolders";
            this.m_pFolders.Size = new System.Drawing.Size(176, 530);
            this.m_pFolders.TabIndex = 0;
            this.m_pFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_pFolders_AfterSelect);
            this.m_pFolders.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_pFolders_MouseUp);
            // 
            // m_pGo
            // 
            this.m_pGo.Location = new System.Drawing.Point(697, 53);
            this.m_pGo.Name = "m_pGo";
            this.m_pGo.Size = new System.Drawing.Size(119, 24);
            this.m_pGo.TabIndex = 1;
            this.m_pGo.Text = "Go";
            this.m_pGo.Click += new System.EventHandler(this.m_pGo_Click);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_NewFolder,
            this.menuItem_DeleteFolder,
            this.menuItem_RenameFolder});
            // 
            // menuItem_NewFolder
            // 
            this.menuItem_NewFolder.Index = 0;
            this.menuItem_NewFolder.Text = "Add new folder";
            this.menuItem_NewFolder.Click += new System.EventHandler(this.menuItem_NewFolder_Click);
            // 
            // menuItem_DeleteFolder
            // 
            this.menuItem_DeleteFolder.Index = 1;
            this.menuItem_DeleteFolder.Text = "Delete folder";
            this.menuItem_DeleteFolder.Click += new System.EventHandler(this.menuItem_DeleteFolder_Click);
            // 
            // menuItem_RenameFolder
            // 
            this.menuItem_RenameFolder.Index = 2;
            this.menuItem_RenameFolder.Text = "Rename folder";
            this.menuItem_RenameFolder.Click += new System.EventHandler(this.menuItem_RenameFolder_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Right click to manage folders";
            // 
            // m_pMessagesList
            // 
            this.m_pMessagesList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pMessagesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.m_pMessagesList.FullRowSelect = true;
            this.m_pMessagesList.HideSelection = false;
            this.m_pMessagesList.Location = new System.Drawing.Point(192, 90);
            this.m_pMessagesList.MultiSelect = false;
            this.m_pMessagesList.Name = "m_pMessagesList";
            this.m_pMessagesList.Size = new System.Drawing.Size(624, 183);
            this.m_pMessagesList.TabIndex = 18;
            this.m_pMessagesList.UseCompatibleStateImageBehavior = false;
            this.m_pMessagesList.View = System.Windows.Forms.View.Details;
            this.m_pMessagesList.SelectedIndexChanged += new System.EventHandler(this.m_pMessagesList_SelectedIndexChanged);
            this.m_pMessagesList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.contextMenu_moveMail_MouseUp);
            this.m_pMessagesList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_pMessagesList_KeyUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "From";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Subject";
            this.columnHeader2.Width = 310;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Date";
            this.columnHeader3.Width = 130;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Size";
            // 
            // mt_To
            // 
            this.mt_To.Location = new System.Drawing.Point(251, 339);
            this.mt_To.Name = "mt_To";
            this.mt_To.Size = new System.Drawing.Size(559, 16);
            this.mt_To.TabIndex = 27;
            this.mt_To.Text = "aa";
            // 
            // wLabel9
            // 
            this.wLabel9.Location = new System.Drawing.Point(203, 339);
            this.wLabel9.Name = "wLabel9";
            this.wLabel9.Size = new System.Drawing.Size(40, 16);
            this.wLabel9.TabIndex = 26;
            this.wLabel9.Text = "To:";
            this.wLabel9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // mt_Subject
            // 
            this.mt_Subject.Location = new System.Drawing.Point(251, 323);
            this.mt_Subject.Name = "mt_Subject";
            this.mt_Subject.Size = new System.Drawing.Size(559, 16);
            this.mt_Subject.TabIndex = 25;
            this.mt_Subject.Text = "aa";
            // 
            // wLabel7
            // 
            this.wLabel7.Location = new System.Drawing.Point(203, 323);
            this.wLabel7.Name = "wLabel7";
            this.wLabel7.Size = new System.Drawing.Size(48, 16);
            this.wLabel7.TabIndex = 24;
            this.wLabel7.Text = "Subject:";
            // 
            // wLabel6
            // 
            this.wLabel6.Location = new System.Drawing.Point(202, 362);
            this.wLabel6.Name = "wLabel6";
            this.wLabel6.Size = new System.Drawing.Size(88, 16);
            this.wLabel6.TabIndex = 23;
            this.wLabel6.Text = "Attachments:";
            // 
            // m_pBody
            // 
            this.m_pBody.Location = new System.Drawing.Point(200, 418);
            this.m_pBody.Multiline = true;
            this.m_pBody.Name = "m_pBody";
            this.m_pBody.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_pBody.Size = new System.Drawing.Size(610, 164);
            this.m_pBody.TabIndex = 22;
            // 
            // mt_From
            // 
            this.mt_From.Location = new System.Drawing.Point(251, 307);
            this.mt_From.Name = "mt_From";
            this.mt_From.Size = new System.Drawing.Size(559, 16);
            this.mt_From.TabIndex = 21;
            this.mt_From.Text = "aa";
            // 
            // wLabel4
            // 
            this.wLabel4.Location = new System.Drawing.Point(203, 307);
            this.wLabel4.Name = "wLabel4";
            this.wLabel4.Size = new System.Drawing.Size(40, 16);
            this.wLabel4.TabIndex = 20;
            this.wLabel4.Text = "From:";
            this.wLabel4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView1.Location = new System.Drawing.Point(201, 378);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(609, 32);
            this.listView1.TabIndex = 19;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.SmallIcon;
            this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.contextMenu_SaveAttachment_MouseUp);
            // 
            // wLabel3
            // 
            this.wLabel3.Location = new System.Drawing.Point(452, 41);
            this.wLabel3.Name = "wLabel3";
            this.wLabel3.Size = new System.Drawing.Size(88, 16);
            this.wLabel3.TabIndex = 33;
            this.wLabel3.Text = "UserName";
            // 
            // wLabel2
            // 
            this.wLabel2.Location = new System.Drawing.Point(194, 41);
            this.wLabel2.Name = "wLabel2";
            this.wLabel2.Size = new System.Drawing.Size(88, 16);
            this.wLabel2.TabIndex = 32;
            this.wLabel2.Text = "Server";
            // 
            // wLabel1
            // 
            this.wLabel1.Location = new System.Drawing.Point(572, 41);
            this.wLabel1.Name = "wLabel1";
            this.wLabel1.Size = new System.Drawing.Size(88, 16);
            this.wLabel1.TabIndex = 31;
            this.wLabel1.Text = "Password";
            // 
            // m_pPassword
            // 
            this.m_pPassword.Location = new System.Drawing.Point(572, 57);
            this.m_pPassword.Name = "m_pPassword";
            this.m_pPassword.PasswordChar = '*';
            this.m_pPassword.Size = new System.Drawing.Size(100, 20);
            this.m_pPassword.TabIndex = 30;
            // 
            // m_pUserName
            // 
            this.m_pUserName.Location = new System.Drawing.Point(452, 57);
            this.m_pUserName.Name = "m_pUserName";
            this.m_pUserName.Size = new System.Drawing.Size(100, 20);
            this.m_pUserName.TabIndex = 29;
            // 
            // m_pServer
            // 
            this.m_pServer.Location = new System.Drawing.Point(194, 57);
            this.m_pServer.Name = "m_pServer";
            this.m_pServer.Size = new System.Drawing.Size(100, 20);
            this.m_pServer.TabIndex = 28;
            this.m_pServer.TextChanged += new System.EventHandler(this.m_pServer_TextChanged);
            // 
            // contextMenu_SaveAttachment
            // 
            this.contextMenu_SaveAttachment.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_SaveToFile});
            // 
            // menuItem_SaveToFile
            // 
            this.menuItem_SaveToFile.Index = 0;
            this.menuItem_SaveToFile.Text = "Save to file";
            this.menuItem_SaveToFile.Click += new System.EventHandler(this.menuItem_SaveToFile_Click);
            // 
            // m_pPort
            // 
            this.m_pPort.Location = new System.Drawing.Point(300, 57);
            this.m_pPort.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.m_pPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_pPort.Name = "m_pPort";
            this.m_pPort.Size = new System.Drawing.Size(63, 20);
            this.m_pPort.TabIndex = 34;
            this.m_pPort.Value = new decimal(new int[] {
            143,
            0,
            0,
            0});
            // 
            // m_pSSL
            // 
            this.m_pSSL.AutoSize = true;
            this.m_pSSL.Location = new System.Drawing.Point(369, 58);
            this.m_pSSL.Name = "m_pSSL";
            this.m_pSSL.Size = new System.Drawing.Size(46, 17);
            this.m_pSSL.TabIndex = 35;
            this.m_pSSL.Text = "SSL";
            this.m_pSSL.UseVisualStyleBackColor = true;
            // 
            // runRules
            // 
            this.runRules.Location = new System.Drawing.Point(8, 10);
            this.runRules.Name = "runRules";
            this.runRules.Size = new System.Drawing.Size(176, 24);
            this.runRules.TabIndex = 36;
            this.runRules.Text = "Apply Rules";
            this.runRules.UseVisualStyleBackColor = true;
            this.runRules.Click += new System.EventHandler(this.runRules_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(194, 286);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(622, 302);
            this.groupBox1.TabIndex = 37;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Selected Mail";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(194, 10);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 24);
            this.button1.TabIndex = 38;
            this.button1.Text = "Edit Rules";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // contextMenu2
            // 
            this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "move mail";
            this.menuItem1.Click += new System.EventHandler(this.menuItem_moveMail_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(315, 10);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(100, 24);
            this.button2.TabIndex = 39;
            this.button2.Text = "Send Mail";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // statusPictureBox
            // 
            this.statusPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("statusPictureBox.Image")));
            this.statusPictureBox.Location = new System.Drawing.Point(770, 7);
            this.statusPictureBox.Name = "statusPictureBox";
            this.statusPictureBox.Size = new System.Drawing.Size(40, 40);
            this.statusPictureBox.TabIndex = 40;
            this.statusPictureBox.TabStop = false;
            this.statusPictureBox.Visible = false;
            // 
            // button3
            // 
            this.button3.Enabled = false;
            this.button3.Location = new System.Drawing.Point(440, 10);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(100, 24);
            this.button3.TabIndex = 41;
            this.button3.Text = "View Changes";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // frm_Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(824, 600);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.statusPictureBox);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.runRules);
            this.Controls.Add(this.m_pSSL);
            this.Controls.Add(this.m_pPort);
            this.Controls.Add(this.wLabel3);
            this.Controls.Add(this.wLabel2);
            this.Controls.Add(this.wLabel1);
            this.Controls.Add(this.m_pPassword);
            this.Controls.Add(this.m_pUserName);
            this.Controls.Add(this.m_pServer);
            this.Controls.Add(this.mt_To);
            this.Controls.Add(this.wLabel9);
            this.Controls.Add(this.mt_Subject);
            this.Controls.Add(this.wLabel7);
            this.Controls.Add(this.wLabel6);
            this.Controls.Add(this.m_pBody);
            this.Controls.Add(this.mt_From);
            this.Controls.Add(this.wLabel4);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.m_pMessagesList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_pGo);
            this.Controls.Add(this.m_pFolders);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frm_Main";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MakeMyMail";
            this.Shown += new System.EventHandler(this.frm_Main_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.m_pPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private System.Windows.Forms.Button m_pGo;
		private System.Windows.Forms.TreeView m_pFolders;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem_NewFolder;
		private System.Windows.Forms.MenuItem menuItem_DeleteFolder;
		private System.Windows.Forms.MenuItem menuItem_RenameFolder;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView m_pMessagesList;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Label mt_To;
		private System.Windows.Forms.Label wLabel9;
		private System.Windows.Forms.Label mt_Subject;
		private System.Windows.Forms.Label wLabel7;
		private System.Windows.Forms.Label wLabel6;
		private System.Windows.Forms.TextBox m_pBody;
		private System.Windows.Forms.Label mt_From;
		private System.Windows.Forms.Label wLabel4;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Label wLabel3;
		private System.Windows.Forms.Label wLabel2;
		private System.Windows.Forms.Label wLabel1;
		private System.Windows.Forms.TextBox m_pPassword;
		private System.Windows.Forms.TextBox m_pUserName;
		private System.Windows.Forms.TextBox m_pServer;
		private System.Windows.Forms.ContextMenu contextMenu_SaveAttachment;
		private System.Windows.Forms.MenuItem menuItem_SaveToFile;
		private System.Windows.Forms.NumericUpDown m_pPort;
		private System.Windows.Forms.CheckBox m_pSSL;
        private MakeMyMail.MailManager mailMan;
        private System.Windows.Forms.Button runRules;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ContextMenu contextMenu2;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.PictureBox statusPictureBox;
        private System.Threading.Thread refreshThread;
        private string selectedFolder;
        private System.Windows.Forms.Button button3;
    }
}
