/*
 * Drives the main mail window: it builds the folder tree and the message list from the
 * MailManager's cached Mails and Folders, and shows one mail's headers, body and attachments when
 * a message is selected. Fetching from the server runs on one worker thread kept in refreshThread.
 * That thread reads the login fields through Invoke, then redraws through refresh methods that
 * re-post themselves to the UI thread with BeginInvoke. Starting a fetch, running rules and
 * deleting a mail are each gated on refreshThread.IsAlive. Folder nodes keep their full path in
 * Tag, with an empty Tag on the root node; message items keep the mail's UID in Tag and its string
 * form in Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using LumiSoft.Net;
using LumiSoft.Net.MIME;

namespace imap_client_app
{
	public partial class frm_Main : System.Windows.Forms.Form
	{
		

		public frm_Main()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // The manager must exist before refreshFolderTreeView runs, because that method reads
            // its Mails and Folders; the first tree comes from what the manager holds before any
            // fetch.
            mailMan = new MakeMyMail.MailManager("mails.dat");
            refreshFolderTreeView();


		}

		#region UI Events Handling


		private void m_pGo_Click(object sender, System.EventArgs e)
		{
			// This runs on the UI thread and clears selectedFolder, so the message list empties
			// and the rebuilt tree has no selected folder.
			refreshAll();
            // A new refresh thread starts only when no earlier one is still alive, running or
            // waiting. Otherwise the click only redraws from the cache.
            if (refreshThread == null || !refreshThread.IsAlive)
            {
                refreshThread = new Thread(new ThreadStart(runRefreshAll));
                refreshThread.Start();
            }
		}

        /// <summary>
        /// Worker-thread body for the Go button. It touches controls only through the helpers,
        /// which post to the UI thread. The rules button stays disabled and the animation stays
        /// shown from before the fetch until the redraw is queued.
        /// </summary>
        private void runRefreshAll()
        {
            
            this.setRunRulesButtonEnabled(false);
            this.setRefreshAnimationVisibility(true);
            getNewMails();
            refreshAll();
            // The helpers post with BeginInvoke, so these updates queue behind the redraws that
            // refreshAll posted and run on the UI thread in that order.
            this.setRunRulesButtonEnabled(true); 
            this.setRefreshAnimationVisibility(false);

        }

		/// <summary>
		/// The menu state comes from the currently selected node, not from a node found at the
		/// click position. No selection, the root (empty Tag), or a node named inbox in any letter
		/// case allows only "Add new folder".
		/// </summary>
		private void m_pFolders_MouseUp(object sender,System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right){
                if (m_pFolders.SelectedNode == null || m_pFolders.SelectedNode.Tag.ToString().Length==0)
                {
                    this.menuItem_DeleteFolder.Enabled = false;
                    this.menuItem_RenameFolder.Enabled = false;
                }
                else if (m_pFolders.SelectedNode.Text.ToLower() == "inbox")
                {
                    this.menuItem_DeleteFolder.Enabled = false;
                    this.menuItem_RenameFolder.Enabled = false;
                }
                else
                {
                    this.menuItem_DeleteFolder.Enabled = true;
                    this.menuItem_RenameFolder.Enabled = true;
                }

				// Control.MousePosition is in screen coordinates, so it is converted to tree
				// coordinates before the menu is shown.
				contextMenu1.Show(m_pFolders,m_pFolders.PointToClient(Control.MousePosition));
			}
		}

        //load mails in selected folder
		private void m_pFolders_AfterSelect(object sender,System.Windows.Forms.TreeViewEventArgs e)
		{
            // The root node's Tag is empty because it is not a folder; selecting it empties the
            // message list and starts no fetch.
            if (e.Node == null || e.Node.Tag.ToString().Length == 0)
            {
                if (e.Node.Level == 0)
                    m_pMessagesList.Items.Clear();

                return;
            }

            // selectedFolder is shared with runMailListRefresh, which reads it only after the
            // fetch; selecting another folder in the meantime changes which folder that thread
            // redraws.
            selectedFolder = e.Node.Tag.ToString();
            // Cached mails are shown at once; the worker redraws the same folder after fetching.
            refreshMailListView(selectedFolder);

            if (refreshThread == null || !refreshThread.IsAlive)
            {
                refreshThread = new Thread(new ThreadStart(runMailListRefresh));
                refreshThread.Start();
            }
		}



        /// <summary>
        /// Same sequence as runRefreshAll, but the folder tree is kept and only the selected
        /// folder's list is redrawn.
        /// </summary>
        public void runMailListRefresh()
        {
            //load  new mails from server

            this.setRunRulesButtonEnabled(false);
            this.setRefreshAnimationVisibility(true);
            getNewMails();
            refreshMailListView(selectedFolder);
            this.setRunRulesButtonEnabled(true);
            this.setRefreshAnimationVisibility(false); 
        }
        


        /// <summary>
        /// Runs on a worker thread: the login fields are read on the UI thread, then the fetch runs
        /// here.
        /// </summary>
        private void getNewMails()
        {
            string server = null, username = null, password = null;
            int port = 0;
            // Invoke waits for the delegate to finish, so all four locals are filled before the
            // fetch reads them; a BeginInvoke here could let the fetch start with nulls and 0.
            this.Invoke(new MethodInvoker(delegate
            {
                server = m_pServer.Text;
                port = (int)m_pPort.Value;
                username = m_pUserName.Text;
                password = m_pPassword.Text;
            }));
            mailMan.getNewMails(server, port, username, password);
        }

        public delegate void setRefreshAnimationVisibilityDelegate(bool visible);
        /// <summary>
        /// Called off the UI thread, it re-posts itself with BeginInvoke and returns at once; the
        /// visibility changes later, on the UI thread.
        /// </summary>
        public void setRefreshAnimationVisibility(bool visible)
        {
            if (statusPictureBox.InvokeRequired)
            {
                statusPictureBox.BeginInvoke(new setRefreshAnimationVisibilityDelegate(setRefreshAnimationVisibility), visible);
            }
            else
            {
                this.statusPictureBox.Visible = visible;
            }
        }

        public delegate void setRunRulesButtonEnabledDelegate(bool enabled);
        public void setRunRulesButtonEnabled(bool enabled)
        {
            // The check uses statusPictureBox even though runRules is changed; both belong to this
            // form, so they give the same answer.
            if (statusPictureBox.InvokeRequired)
            {
                statusPictureBox.BeginInvoke(new setRunRulesButtonEnabledDelegate(setRunRulesButtonEnabled), enabled);
            }
            else
            {
                this.runRules.Enabled = enabled;
            }

        }

        
		private void menuItem_NewFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				wfrm_Folder frm = new wfrm_Folder();
				if(frm.ShowDialog() == DialogResult.OK)
				{
					// With the root selected its Tag is empty, so the folder is created at top
					// level, the same as with no selection.
					if(m_pFolders.SelectedNode != null)
						this.mailMan.createFolder(m_pFolders.SelectedNode.Tag.ToString(),frm.wp_Folder,m_pFolders);
					else this.mailMan.createFolder("",frm.wp_Folder,m_pFolders);
				}
			}
			catch(Exception x)
			{
				MessageBox.Show(this,"Error:" + x.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void menuItem_DeleteFolder_Click(object sender, System.EventArgs e)
		{
			// The folder is removed through the manager first, then its node is taken out of the
			// tree. Offline the manager keeps the folder, and the tree keeps its node.
			this.mailMan.deleteFolder((string)m_pFolders.SelectedNode.Tag);
			if(!mailMan.Mails.ContainsKey((string)m_pFolders.SelectedNode.Tag))
				m_pFolders.SelectedNode.Remove();
		}

		private void menuItem_RenameFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				wfrm_Folder frm = new wfrm_Folder();
				if(frm.ShowDialog() == DialogResult.OK)
				{
					string newPath = "";

					// Only the last path segment is replaced. With separator '/', oldPath "A/B"
					// and new name "C": LastIndexOf gives 1, Substring(0,2) is "A/", so newPath is
					// "A/C". A top-level "B" becomes just "C".
					string oldPath = m_pFolders.SelectedNode.Tag.ToString();
					char folderSeparator = mailMan.FolderSeparator;
					if(oldPath.IndexOf(folderSeparator) > -1)
					{
						newPath = oldPath.Substring(0,oldPath.LastIndexOf(folderSeparator) + 1) + frm.wp_Folder;
					}
					else newPath = frm.wp_Folder;

					Console.WriteLine(oldPath + " - " + newPath);
					mailMan.renameFolder(oldPath,newPath);
					// Text and Tag are both updated, so later selections and deletes use the new
					// path; the subfolders' Tags take it as their new start. Offline the manager
					// renames nothing, and the node keeps its name.
					if(mailMan.Mails.ContainsKey(newPath)){
						m_pFolders.SelectedNode.Text = frm.wp_Folder;
						m_pFolders.SelectedNode.Tag = newPath;
						renameSubfolders(m_pFolders.SelectedNode.Nodes,oldPath,newPath);
					}
				}
			}
			catch(Exception x)
			{
				MessageBox.Show(this,"Error:" + x.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Each descendant Tag starts with oldPath, since refreshFolderTreeView builds child tags
		/// by extending the parent's, so only that prefix is swapped. Node Text is kept because a
		/// child's own name is unchanged.
		/// </summary>
		private void renameSubfolders(TreeNodeCollection nodes,string oldPath,string newPath)
		{
			foreach(TreeNode node in nodes){
				// Example: oldPath "A/B", newPath "A/C", child Tag "A/B/D"; Substring(3) is "/D",
				// giving "A/C/D".
				node.Tag = newPath + node.Tag.ToString().Substring(oldPath.Length);
				renameSubfolders(node.Nodes,oldPath,newPath);
			}
		}

		private void contextMenu_SaveAttachment_MouseUp(object sender,System.Windows.Forms.MouseEventArgs e)
		{
			// The menu only appears over a selected attachment; e.X and e.Y are already relative
			// to listView1.
			if(e.Button == MouseButtons.Right && listView1.SelectedItems.Count > 0){
				contextMenu_SaveAttachment.Show(listView1,new Point(e.X,e.Y));
			}
		}

		private void menuItem_SaveToFile_Click(object sender, System.EventArgs e)
		{
			if(listView1.SelectedItems.Count > 0){
				// Tag holds the attachment bytes stored in m_pMessagesList_SelectedIndexChanged;
				// the attachment name is offered as the file name. File.Create replaces an
				// existing file of that name.
				byte[] data = (byte[])listView1.SelectedItems[0].Tag;

				SaveFileDialog dlg = new SaveFileDialog();
				dlg.RestoreDirectory = true;
				dlg.FileName = listView1.SelectedItems[0].Text;
				if(dlg.ShowDialog(this) == DialogResult.OK){
					using(FileStream file = File.Create(dlg.FileName)){
						file.Write(data,0,data.Length);
					}
				}
			}
		}

        //update components when selected message is changing
		private void m_pMessagesList_SelectedIndexChanged(object sender,System.EventArgs e)
		{
			// The event also fires when the selection is cleared, so nothing is loaded without a
			// selected mail and a real folder.
			if(m_pMessagesList.SelectedItems.Count == 0 || m_pFolders.SelectedNode == null || m_pFolders.SelectedNode.Tag.ToString().Length == 0) return;

			this.Cursor = Cursors.WaitCursor;

			// Fields are cleared first, so a header the mail lacks shows blank and not the
			// previous mail's value.
			listView1.Items.Clear();
			mt_To.Text = "";
			mt_From.Text = "";
			mt_Subject.Text = "";
			m_pBody.Text = "";

			// The mail is looked up by the folder path and by the UID that mailToListViewItem
			// stored in the item's Tag.
			MakeMyMail.Mail em = mailMan.getMail(
				m_pFolders.SelectedNode.Tag.ToString(),
				m_pMessagesList.SelectedItems[0].Tag.ToString());
			foreach(KeyValuePair<string,byte[]> att in em.Attachment){
				ListViewItem item = new ListViewItem(att.Key);
				item.Tag = att.Value;
				listView1.Items.Add(item);
			}

			if(em.ToAsString != null){
				mt_To.Text = em.ToAsString;
			}
			if(em.FromAsString != null){
				mt_From.Text = em.FromAsString;
			}
			if(em.Subject != null){
				mt_Subject.Text = em.Subject;
			}
			if(em.BodyText != null){
				m_pBody.Text = em.BodyText;
			}

			this.Cursor = Cursors.Default;
		}

        //contentmenu after right click a mail in message list
		private void contextMenu_moveMail_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
                    contextMenu2.Show(m_pMessagesList, new Point(e.X, e.Y));
			}

		}

		private void menuItem_moveMail_Click(object sender, System.EventArgs e)
		{
			if(m_pMessagesList.SelectedItems.Count > 0){
				// The dialog receives the text of the first column, which mailToListViewItem fills
				// with the sender string.
				MakeMyMail.MoveMail_dlg moveMail = new MakeMyMail.MoveMail_dlg(mailMan,m_pMessagesList.SelectedItems[0].SubItems[0].Text);
				moveMail.ShowDialog();
			}
		}
		private void m_pServer_TextChanged(object sender, System.EventArgs e)
		{
			
		}

        private void runRules_Click(object sender, System.EventArgs e)
        {
            // Rules run on the UI thread, and only while no refresh thread is alive.
            if (refreshThread == null || !refreshThread.IsAlive)
            {
                this.runRules.Enabled = false;
                // This call is synchronous on the UI thread, so the window does not respond until
                // the rules finish; the current folder's list is then redrawn from the cache.
                mailMan.runRules();
                refreshMailListView(selectedFolder);
                this.runRules.Enabled = true;
            }

        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            MakeMyMail.RuleConfigurator_dlg rule_dlg = new MakeMyMail.RuleConfigurator_dlg(mailMan);
            // fill is called before the dialog is shown modally.
            rule_dlg.fill();
            rule_dlg.ShowDialog();
        }
        private void m_pMessagesList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            MakeMyMail.SendMail_dlg sendMail = new MakeMyMail.SendMail_dlg();
            sendMail.ShowDialog();

        }

        //refresh main app
        public void refreshAll()
        {
            refreshFolderTreeView();
            selectedFolder = null;
            refreshMailListView(selectedFolder);
        }

        //load mails in selected folder
        public delegate void refreshMailListViewDelegate(string selectedFolder);
        public void refreshMailListView(string selectedFolder)
        {
            if (m_pMessagesList.InvokeRequired)
            {
              
                // The parameter shadows the field, so the posted call uses the value passed in,
                // not whatever selectedFolder holds when it runs.
                m_pMessagesList.BeginInvoke(new refreshMailListViewDelegate(refreshMailListView),selectedFolder);
            }
            else
            {
                if (m_pMessagesList.Items != null) 
                {
                    m_pMessagesList.Items.Clear();
                };
                // A null or empty path (the root node) gives an empty list; a folder missing from
                // Mails also leaves it empty.
                if (selectedFolder != null && selectedFolder != "")
                {
                    if (mailMan.Mails != null && mailMan.Mails.ContainsKey(selectedFolder))
                        foreach (MakeMyMail.Mail m in mailMan.Mails[selectedFolder])
                        {
                            m_pMessagesList.Items.Add(mailToListViewItem(m));
                        }
                }
                else {
                    m_pMessagesList.Items.Clear();
                                        
                }
            }

		}

        /// <summary>
        /// Sub-items follow the column order From, Subject, Date, Size. A null Subject becomes "".
        /// Name keeps the UID as text so the Delete key handler can parse it back to an int.
        /// </summary>
        public ListViewItem mailToListViewItem(MakeMyMail.Mail mail)
        {
            string from = mail.FromAsString;
            string subject = "";
            if (mail.Subject != null)
            {
                subject = mail.Subject;
            }

            string date = mail.Date.ToString();
            ListViewItem item = new ListViewItem(from);
            
            item.SubItems.Add(subject);
            item.SubItems.Add(date);
            item.SubItems.Add(mail.Size.ToString());
            item.Tag = mail.UID;
            item.Name = mail.UID.ToString();
            return item;
        }

        public delegate void refreshFolderTreeViewDelegate();

        //reload IMAP folders
        public void refreshFolderTreeView()
        {
            if (m_pFolders.InvokeRequired)
            {
                m_pFolders.BeginInvoke(new refreshFolderTreeViewDelegate(refreshFolderTreeView));
            }
            else
            {
                if (m_pFolders != null)
                    m_pFolders.Nodes.Clear();
                // The tree is rebuilt from scratch each time, so the previous selection and
                // expansion are lost.
                TreeNode root = new TreeNode("Your IMAP folders");
                root.Expand();
                root.Tag = "";
                m_pFolders.Nodes.Add(root);

                // When Mails is empty, only the root node is shown, whatever Folders lists.
                if (mailMan != null && mailMan.Mails != null && mailMan.Mails.Count > 0)
                {
                    foreach (string folder in this.mailMan.Folders)
                    {
                        // Example with separator '/': "A/B/C" splits into three parts and the loop
                        // walks down, giving tags "A", "A/B" and "A/B/C". Nodes already at a level
                        // are reused, so folders with a shared prefix share parent nodes.
                        string[] folders = folder.Split(mailMan.FolderSeparator);

                        //folder has subfolders
                        if (folders.Length > 1)
                        {
                            TreeNodeCollection nodeCollection = root.Nodes;
                            string tag = "";
                            foreach (string subfolder in folders)
                            {
                                if (tag.Length > 0)
                                    tag += mailMan.FolderSeparator + subfolder;
                                else
                                    tag = subfolder;

                                // Matching is by Text among the current level's nodes only, so
                                // equal names under different parents stay separate.
                                TreeNode node = FindNode(nodeCollection, subfolder);
                                if (node == null)
                                {
                                    node = new TreeNode(subfolder);
                                    node.Tag = tag;
                                    nodeCollection.Add(node);
                                }
                                nodeCollection = node.Nodes;
                            }
                        }
                        //folder is in root catalog, no subfolders; its node may stand
                        //already as the parent of a subfolder listed before it
                        else if (FindNode(root.Nodes, folder) == null)
                        {
                            TreeNode node = new TreeNode(folder);
                            node.Tag = folder;
                            root.Nodes.Add(node);
                        }
                    }
                }
            }


		}

        //check if node with IMAP folder name exists 
        private TreeNode FindNode(TreeNodeCollection nodes, string nodeName)
        {
          
            if (nodes != null)
            {
                foreach(TreeNode node in nodes){

                    // The comparison is exact and case-sensitive; the first match is returned.
                    if (node.Text == nodeName)
                        return node;
                }
            }
            return null;
        }

        private void m_pMessagesList_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Delete)
            {
                // Deleting needs exactly one selected mail, and a refresh thread that has been
                // started at least once and has ended.
                if (m_pFolders != null && m_pMessagesList != null && m_pFolders.SelectedNode != null && m_pMessagesList.SelectedItems.Count == 1 && refreshThread != null && !refreshThread.IsAlive)
                {
                    // The UID comes from parsing the item's Name, which mailToListViewItem set.
                    // The list is then redrawn from the manager's cache.
                    this.mailMan.deleteMail((string)m_pFolders.SelectedNode.Tag, Int32.Parse(m_pMessagesList.SelectedItems[0].Name));
                    refreshMailListView((string)m_pFolders.SelectedNode.Tag);
                }
            }
        }

        private void frm_Main_Shown(object sender, EventArgs e)
        {
            // Shown is raised only on the form's first display, so the splash screen appears once
            // per form.
            MakeMyMail.SplashScreen ss = new MakeMyMail.SplashScreen();
            ss.ShowSplashScreen();
        }

        #endregion
    }
}
