/*
 * Keeps a local cache of IMAP mails per folder, synchronizes it with a server through LumiSoft's
 * IMAP_Client, and fills WinForms tree and list views from it. The constructor loads the cache,
 * per-folder next-UID marks and a queue of pending deletes and moves from disk. getNewMails
 * connects, sends the queued changes, fetches either every message or only UIDs past the marks,
 * merges the result into the cache and saves it. runRules moves INBOX mails by sender into rule
 * folders and queues those moves, while deleteMail and the folder methods change server and cache
 * together. The finalizer writes rules, changes and cache back to disk.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LumiSoft.Net.IMAP.Client;
using LumiSoft.Net.IMAP;
using System.IO;

namespace MakeMyMail
{
    /// <summary>
    /// Every public method works on the shared mails, nextUID and changeList state. imapClient
    /// stays null until getNewMails connects. Until then server steps are skipped, and deleteMail
    /// and runRules only queue their changes.
    /// </summary>
    public class MailManager
    {
        //folder - mails
        private Dictionary<String, List<Mail>> mails;
        /// <summary>
        /// Replaced on each getNewMails call, and null after a failed connect, so the Connected
        /// checks elsewhere short-circuit.
        /// </summary>
        private IMAP_Client imapClient;
        /// <summary>
        /// Stays '/' until connect reads the server's separator. refreshFolderTreeView splits
        /// folder names on it, and renameFolder uses it to find subfolders.
        /// </summary>
        private char folderSeparator = '/';
        /// <summary>
        /// Overwritten by the constructor. The file holds nextUID followed by the mail cache.
        /// </summary>
        private String filename = "mails.dat";
        /// <summary>
        /// A relative path, so it resolves against the process's current directory. Unlike the mail
        /// file, the caller cannot choose it.
        /// </summary>
        private String filenameChanges = "changes.dat";
        private RuleManager rulemanager;
        /// <summary>
        /// Pending server changes per folder. As synchronizeWithServer reads them, a true flag
        /// means delete that UID inside the folder, and false means move that UID from INBOX into
        /// the folder.
        /// </summary>
        private Dictionary<String, List<KeyValuePair<int, bool>>> changeList; // folder - uid, flag
        /// <summary>
        /// Holds, for each folder, the lowest UID not fetched yet, set to the server's UIDNext
        /// after every fetch. Example: a mark of 5 with UIDNext 9 makes the next "new" fetch ask
        /// for 5:8.
        /// </summary>
        private Dictionary<String, Int64> nextUID; // folder - uid

        /// <summary>
        /// nextUID must exist before loadMails runs, because loadMails replaces it only when the
        /// file deserializes. Otherwise it stays empty and every folder starts at UID 1 in
        /// fetchNewMails.
        /// </summary>
        public MailManager(String mailsFilename)
        {
            this.filename = mailsFilename;
            nextUID = new Dictionary<String, Int64>();
            this.mails = loadMails(mailsFilename);
            changeList = loadChanges(filenameChanges);
            rulemanager = new RuleManager();
            rulemanager.initRules();
        }

        /// <summary>
        /// Saving depends on when the finalizer runs. Changes are written when some are pending,
        /// or over an earlier changes file whose entries have all been applied since.
        /// </summary>
        ~MailManager()
        {
            rulemanager.saveRules();
            if (changeList.Count > 0 || File.Exists(filenameChanges))
            {
                storeChanges(filenameChanges, changeList);
            }
            // storeMails writes nothing while the cache is empty, so an unfetched cache never
            // clears an existing mail file.
            storeMails(filename, mails);
        }

        /// <summary>
        /// Reads nextUID and then the mail dictionary, the same order storeMails writes them. If
        /// the file cannot be opened, an empty dictionary is returned. On a deserialization error a
        /// message box is shown and the result falls back to the empty dictionary unless the mails
        /// were already read.
        /// </summary>
        public Dictionary<String, List<Mail>> loadMails(String filename)
        {
            Dictionary<String, List<Mail>> mails = new Dictionary<string, List<Mail>>();
            System.IO.FileStream reader = null;
            try
            {
                reader = new System.IO.FileStream(filename, System.IO.FileMode.Open);
            }
            catch (Exception exp)
            {
                // A missing file gives an empty cache without any message.
                return mails;
            }
            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                nextUID = (Dictionary<String, Int64>)formatter.Deserialize(reader);
                mails = (Dictionary<String, List<Mail>>)formatter.Deserialize(reader);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
                System.Windows.Forms.MessageBox.Show("Error:" + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (InvalidCastException e)
            {
                Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
                System.Windows.Forms.MessageBox.Show("Error:" + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
                System.Windows.Forms.MessageBox.Show("Error:" + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                reader.Close();
            }
            return mails;
        }

        /// <summary>
        /// Returns -1 without touching the file when mails is null or empty, and 0 otherwise. It
        /// returns 0 even after a serialization error, which is only reported in a message box.
        /// </summary>
        public int storeMails(String filename, Dictionary<String, List<Mail>> mails)
        {
            if (mails != null && mails.Count > 0)
            {
                // FileMode.Create truncates an existing file before the two objects are written.
                System.IO.FileStream writer = new System.IO.FileStream(filename, System.IO.FileMode.Create);
                try
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(writer, nextUID);
                    formatter.Serialize(writer, mails);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                    System.Windows.Forms.MessageBox.Show("Error:" + e.Message, "Saving Mails", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                    System.Windows.Forms.MessageBox.Show("Error:" + e.Message, "Saving Mails", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                finally
                {
                    writer.Close();
                }
                return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Follows the same pattern as loadMails for the single changes dictionary: an empty result
        /// on a missing file, and a message box plus an empty result on an unreadable one.
        /// </summary>
        public Dictionary<String, List<KeyValuePair<int, bool>>> loadChanges(String filename)
        {
            Dictionary<String, List<KeyValuePair<int, bool>>> changes = new Dictionary<string, List<KeyValuePair<int, bool>>>();
            System.IO.FileStream reader = null;
            try
            {
                reader = new System.IO.FileStream(filename, System.IO.FileMode.Open);
            }
            catch (Exception exp)
            {
                return changes;
            }
            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                changes = (Dictionary<String, List<KeyValuePair<int, bool>>>)formatter.Deserialize(reader);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
                System.Windows.Forms.MessageBox.Show("Failed to deserialize:" + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (InvalidCastException e)
            {
                Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
                System.Windows.Forms.MessageBox.Show("Failed to deserialize:" + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
                System.Windows.Forms.MessageBox.Show("Failed to deserialize:" + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                reader.Close();
            }
            return changes;
        }

        /// <summary>
        /// Writes the dictionary even when it is empty, which replaces an earlier changes file once
        /// all its entries have been applied. Always returns 0.
        /// </summary>
        public int storeChanges(String filename, Dictionary<String, List<KeyValuePair<int, bool>>> changes)
        {
            System.IO.FileStream writer = new System.IO.FileStream(filenameChanges, System.IO.FileMode.Create);
            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(writer, changes);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                System.Windows.Forms.MessageBox.Show("Failed to serialize:" + e.Message, "Saving Changes", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                System.Windows.Forms.MessageBox.Show("Failed to serialize:" + e.Message, "Saving Changes", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                writer.Close();
            }
            return 0;
        }

        /// <summary>
        /// The fetch mode follows the cache: a non-empty cache asks only for UIDs past each
        /// folder's mark, and an empty one downloads every folder in full. The merged cache is
        /// saved at once. A failed connect leaves imapClient null and skips both steps.
        /// </summary>
        public void getNewMails(string server, int port, string username, string password)
        {
            // The connection of the previous fetch is closed before a new one is opened.
            if (imapClient != null)
            {
                imapClient.Disconnect();
            }
            imapClient = this.connect(server, port, username, password);

            if (imapClient != null)
            {
                if (this.mails != null && this.mails.Count > 0)
                {
                    this.mails = synchronize(this.mails, this.fetchNewMails(this.imapClient, "new"));
                }
                else
                {
                    this.mails = synchronize(this.mails, this.fetchNewMails(this.imapClient, "all"));
                }
                storeMails(this.filename, this.mails);
            }
        }

        /// <summary>
        /// First replays the queued changes, then handles each folder the server lists: select it,
        /// fetch according to mode, prune cached mails that match queued UIDs, and collect the
        /// fetched mails. Returns null when the client is not connected. synchronizeWithServer
        /// works on the imapClient field, not on the client argument.
        /// </summary>
        public Dictionary<String, List<Mail>> fetchNewMails(IMAP_Client client, String mode)
        {
            // Queued changes are sent before any folder is read. Their entries stay in changeList
            // and are removed only by the pruning step below.
            this.synchronizeWithServer();
            Dictionary<String, List<Mail>> templist = null;
            if (client.Connected)
            {
                templist = new Dictionary<String, List<Mail>>();

                String[] folders = client.GetFolders();
                foreach (String folder in folders)
                {
                    Console.WriteLine("Foldername: " + folder);
                    if (!nextUID.ContainsKey(folder))
                    {
                        // A folder seen for the first time starts at UID 1.
                        nextUID[folder] = 1;
                    }
                    try
                    {
                        client.SelectFolder(folder);
                    }
                    catch (Exception e)
                    {
                        // A folder that cannot be selected keeps its cached mails and is
                        // skipped in this pass; the remaining folders are still processed.
                        continue;
                    }

                    IMAP_SequenceSet seq = new IMAP_SequenceSet();

                    IMAP_FetchItem_Flags fetchFlags = IMAP_FetchItem_Flags.UID | IMAP_FetchItem_Flags.Size | IMAP_FetchItem_Flags.MessageFlags | IMAP_FetchItem_Flags.Message | IMAP_FetchItem_Flags.Envelope;
                    IMAP_FetchItem[] items = new IMAP_FetchItem[0];
                    // Only "new" with a mark below UIDNext fetches here. Any other mode string
                    // except "all", or a folder with no new UIDs, leaves items empty. The folder
                    // still gets an empty list, and its mark is set to UIDNext.
                    if (mode == "new" && nextUID[folder] < client.UIDNext)
                    {
                        // With exactly one new UID, for example mark 8 and UIDNext 9, the set is
                        // the single "8". Otherwise it is a range such as "5:8".
                        if (nextUID[folder] - (client.UIDNext - 1) == 0)
                        {
                            seq.Parse(nextUID[folder].ToString());
                            Console.WriteLine("Folder: " + folder + "  sequence: " + nextUID[folder].ToString());
                        }
                        else
                        {
                            seq.Parse(nextUID[folder] + ":" + (client.UIDNext - 1));
                            Console.WriteLine("Folder: " + folder + "  sequence: " + nextUID[folder] + ":" + (client.UIDNext - 1));
                        }
                        items = client.FetchMessages(seq, fetchFlags, true, true);
                        Console.WriteLine("Items loaded: " + items.Length);
                    }
                    else if (mode == "all")
                    {
                        // "1:*" covers every message from the first to the last.
                        seq.Parse("1:*");
                        items = client.FetchMessages(seq, fetchFlags, true, false);
                    }
                    //remove deleted mails; a folder missing from the cache has none to remove
                    if (changeList.ContainsKey(folder) && changeList[folder].Count > 0 && mails.ContainsKey(folder))
                    {
                        // Both lists are walked from the end so that RemoveAt does not shift
                        // indexes still to be visited. A cached mail whose UID is queued under the
                        // same folder is dropped together with that queue entry, whatever its
                        // flag.
                        for (int i = mails[folder].Count - 1; i >= 0; i--)
                        {
                            for (int j = changeList[folder].Count - 1; j >= 0; j--)
                            {
                                if (mails[folder][i].UID == changeList[folder][j].Key)
                                {
                                    mails[folder].RemoveAt(i);
                                    changeList[folder].RemoveAt(j);
                                    break;
                                }
                            }
                        }
                        // Emptied folders leave the queue, so changeList.Count reaches 0 once
                        // every entry has been pruned.
                        if (changeList[folder].Count == 0)
                        {
                            changeList.Remove(folder);
                        }
                    }
                    // If templist already holds this folder, the new mails are appended to it.
                    // Otherwise a list sized to the fetch count is added.
                    if (templist.ContainsKey(folder))
                    {
                        foreach (IMAP_FetchItem item in items)
                        {
                            templist[folder].Add(new Mail(item));
                        }
                    }
                    else
                    {
                        List<Mail> list = new List<Mail>(items.Length);
                        foreach (IMAP_FetchItem item in items)
                        {
                            list.Add(new Mail(item));
                        }
                        templist.Add(folder, list);
                    }
                    // Set after the fetch, so the next "new" pass starts past everything just
                    // read. A folder skipped by the select failure keeps its old mark.
                    nextUID[folder] = client.UIDNext;
                }
            }
            return templist;
        }

        /// <summary>
        /// Appends each fetched folder's mails to the matching cached folder, or adds the fetched
        /// list for a folder the cache lacks, and returns the merged dictionary. When loaded is
        /// null, the fetched dictionary itself becomes the result. Duplicates are not filtered, so
        /// fetched mails have to be ones the cache does not hold yet.
        /// </summary>
        public Dictionary<String, List<Mail>> synchronize(Dictionary<String, List<Mail>> loaded, Dictionary<String, List<Mail>> fetched)
        {

            foreach (KeyValuePair<String, List<Mail>> pair in fetched)
            {

                if (loaded != null)
                {
                    if (loaded.ContainsKey(pair.Key) == true)
                    {
                        loaded[pair.Key].AddRange(pair.Value);
                    }
                    else
                    {
                        // The fetched list object itself is stored, not a copy.
                        loaded.Add(pair.Key, pair.Value);
                    }
                }
                else
                {
                    loaded = fetched;
                }


            }
            return loaded;


        }

        /// <summary>
        /// Does nothing unless connected. Entries are not removed from changeList here; only
        /// fetchNewMails prunes them.
        /// </summary>
        public void synchronizeWithServer()
        {
            if (imapClient != null && imapClient.Connected)
            {
                // loop all folders in hashtable
                foreach (KeyValuePair<String, List<KeyValuePair<int, bool>>> pair in changeList)
                {
                    // create non existing folders
                    if (this.existFolder(pair.Key) == false)
                    {
                        // A destination queued by runRules may not exist on the server yet, so it
                        // is created before anything is moved or deleted in it.
                        imapClient.CreateFolder(pair.Key);
                    }
                    // A move takes a mail out of INBOX into pair.Key; a delete acts in pair.Key,
                    // the folder it was queued under.
                    foreach (KeyValuePair<int, bool> uid in pair.Value)
                    {
                        // Example: (42, false) under "Work" selects INBOX and moves UID 42 into
                        // Work, while (42, true) under "Work" selects Work and deletes UID 42
                        // there.
                        imapClient.SelectFolder(uid.Value ? pair.Key : "INBOX");
                        IMAP_SequenceSet seq = new IMAP_SequenceSet();
                        seq.Parse(uid.Key.ToString());
                        // if to delete delete
                        if (uid.Value)
                        {
                            imapClient.DeleteMessages(seq, true);
                        }
                        // else move
                        else
                        {
                            imapClient.MoveMessages(seq, pair.Key, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the server's folder list on every call and compares names exactly, case
        /// included.
        /// </summary>
        public bool existFolder(String foldername)
        {
            String[] folders = imapClient.GetFolders();
            foreach (String folder in folders)
            {
                if (folder.Equals(foldername))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the tree from the cached folder names under a fixed root. Example with
        /// separator '/': "Work/Projects/Alpha" gives the nodes Work (Tag "Work"), Projects (Tag
        /// "Work/Projects") and Alpha (Tag "Work/Projects/Alpha"). Existing nodes at each level are
        /// reused by their text.
        /// </summary>
        public void refreshFolderTreeView(TreeView treeView)
        {
            
               
            if (treeView != null)
            {
                if ((treeView != null) && (!treeView.IsDisposed))
                {
                    if (treeView.SelectedNode != null)
                    {
                        String selectedFolder = treeView.SelectedNode.Name;
                    }
                    treeView.Nodes.Clear();
                }
                TreeNode root = new TreeNode("Your IMAP folders");
                root.Expand();
                // The root's Tag is the empty string, the value createFolder treats as having no
                // parent folder.
                root.Tag = "";
                treeView.Nodes.Add(root);
                if (mails != null)
                {
                    if (mails.Count > 0)
                    {
                        foreach (KeyValuePair<String, List<Mail>> pair in mails)
                        {
                            String[] foldernames = pair.Key.Split(folderSeparator);
                            // A name without the separator becomes a direct child of the root,
                            // added without a lookup.
                            if (foldernames.Length > 1)
                            {
                                TreeNodeCollection nodeCollection = root.Nodes;
                                String path = "";
                                foreach (String name in foldernames)
                                {
                                    if (path.Length > 0)
                                    {
                                        path = path + "/" + name;
                                    }
                                    else
                                    {
                                        path = name;
                                    }
                                    TreeNode node = this.FindNode(nodeCollection, name);
                                    if (node == null)
                                    {
                                        node = new TreeNode(name);
                                        node.Tag = path;
                                        nodeCollection.Add(node);
                                    }
                                    nodeCollection = node.Nodes;
                                }
                            }
                            else
                            {
                                TreeNode node = new TreeNode(pair.Key);
                                node.Tag = pair.Key;
                                root.Nodes.Add(node);
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Searches one level only, by the node's displayed text. Returns null for a null
        /// collection or when nothing matches.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, String nodeName)
        {
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Text == nodeName)
                        return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills the list with one row per cached mail of the folder: sender, subject (empty when
        /// null), date and size. The row's Tag holds the UID as an int. A folder missing from the
        /// cache throws KeyNotFoundException.
        /// </summary>
        public void refreshMailListView(ListView messageList, String selectedFolder)
        {
            if (selectedFolder != null)
            {
                if (messageList != null)
                {
                    messageList.Items.Clear();
                }
                foreach (Mail msg in mails[selectedFolder])
                {
                    String from = msg.FromAsString;
                    String subject = "";
                    if (msg.Subject != null)
                    {
                        subject = msg.Subject;
                    }
                    String date = msg.Date.ToString();
                    ListViewItem lvitem = new ListViewItem(from);
                    lvitem.SubItems.Add(subject);
                    lvitem.SubItems.Add(date);
                    lvitem.SubItems.Add(msg.Size.ToString());
                    lvitem.Tag = msg.UID;
                    messageList.Items.Add(lvitem);
                }
            }
        }

        /// <summary>
        /// Applies the rules in index order to the cached INBOX. An active rule whose address
        /// equals the sender, ignoring case, moves the mail into its destination folder in the
        /// cache and queues the move. Afterwards the cache is saved and the queue is sent, which
        /// reaches the server only when connected.
        /// </summary>
        public void runRules()
        {
            int rulecount = 0;
            // Before the first fetch there is no INBOX, and so nothing to sort.
            if (mails.ContainsKey("INBOX"))
            {
                rulecount = rulemanager.getRulesCount();
            }
            for (int i = 0; i < rulecount; i++)
            {
                Rule myRule;
                myRule = rulemanager.getRule(i);
                // Walked from the end because matching mails are removed from INBOX. A mail moved
                // by one rule is no longer seen by later rules.
                for (int j = this.mails["INBOX"].Count - 1; j >= 0; j--)
                {

                    Mail m = mails["INBOX"][j];
                    String adr = m.FromAsString;
                    
                    if (myRule.emailadr.ToLower() == adr.ToLower() && myRule.active == true)
                    {
                        bool exist = mails.ContainsKey(myRule.destfolder);
                        if (exist)
                        {
                            List<Mail> tmp = mails[myRule.destfolder];
                            tmp.Add(m);
                            mails["INBOX"].Remove(m);
                        }
                        else
                        {
                            // A destination missing from the cache gets a new list here. On the
                            // server, synchronizeWithServer creates it.
                            List<Mail> tmp = new List<Mail>();
                            tmp.Add(m);
                            mails[myRule.destfolder] = tmp;
                            mails["INBOX"].Remove(m);
                        }

                        List<KeyValuePair<int, bool>> changes; //liste von neue und verschobene mails
                        if (changeList.TryGetValue(myRule.destfolder, out changes) == false)
                        {
                            changeList[myRule.destfolder] = new List<KeyValuePair<int, bool>>();
                        }
                        // The queued flag is the mail's Deleted value. synchronizeWithServer
                        // treats false as a move from INBOX into this folder.
                        changeList[myRule.destfolder].Add(new KeyValuePair<int,bool>(m.UID, m.Deleted));
                        // auch zu änderungslist hinzufügen
                    }
                }
            }
            storeMails(filename, mails);
            synchronizeWithServer();
        }

        /// <summary>
        /// Linear search by UID. uid arrives as text and is parsed with int.Parse, which throws on
        /// non-numeric text. Returns null when no mail matches.
        /// </summary>
        public Mail getMail(String folder, String uid)
        {
            foreach (Mail mail in mails[folder])
            {
                if (mail.UID == (int.Parse(uid)))
                {
                    return mail;
                }
            }
            return null;
        }

        /// <summary>
        /// When connected, deletes on the server at once. Otherwise it queues (uid, true) under the
        /// folder. In both cases the first cached mail with that UID is then removed. A folder
        /// missing from the cache throws KeyNotFoundException at the removal loop.
        /// </summary>
        public void deleteMail(String folderName, int uid)
        {
            Console.WriteLine("Delete Message called");
            if (imapClient != null && imapClient.Connected)
            {
                Console.WriteLine("Delete Message online");
                IMAP_SequenceSet seq = new IMAP_SequenceSet();
                seq.Parse(uid.ToString());
                imapClient.SelectFolder(folderName);
                imapClient.DeleteMessages(seq, true);
            }
            else
            {
                Console.WriteLine("Delete Message offline");
                if (changeList.ContainsKey(folderName) == false)
                {
                    changeList[folderName] = new List<KeyValuePair<int, bool>>(1);
                }
                changeList[folderName].Add(new KeyValuePair<int, bool>(uid, true));
            }
            for (int i = 0; i < mails[folderName].Count; i++)
            {
                if (mails[folderName][i].UID == uid)
                {
                    mails[folderName].RemoveAt(i);
                    break;
                }
            }
            // Sends the queue when connected. Offline it returns without doing anything.
            synchronizeWithServer();
        }

        /// <summary>
        /// Acts only while connected. The cache entries and next-UID marks move to the new name
        /// before the server rename is requested.
        /// </summary>
        public void renameFolder(String oldFolderName, String newFolderName)
        {
            if (imapClient != null && imapClient.Connected)
            {
                mails[newFolderName] = mails[oldFolderName];
                mails.Remove(oldFolderName);
                nextUID[newFolderName] = nextUID[oldFolderName];
                nextUID.Remove(oldFolderName);
                // The server renames the subfolders with their parent, so their entries follow.
                foreach (String folder in new List<String>(mails.Keys))
                {
                    // Example with '/': renaming "Work" to "Jobs" turns "Work/Old" into
                    // "Jobs/Old", and Substring keeps the separator. The separator in the test
                    // stops "Workshop" from matching. The keys are copied into a list first
                    // because the dictionary changes inside the loop.
                    if (folder.StartsWith(oldFolderName + folderSeparator))
                    {
                        String newName = newFolderName + folder.Substring(oldFolderName.Length);
                        mails[newName] = mails[folder];
                        mails.Remove(folder);
                        nextUID[newName] = nextUID[folder];
                        nextUID.Remove(folder);
                    }
                }
                imapClient.RenameFolder(oldFolderName, newFolderName);
            }
        }

        public void deleteFolder(string folderName)
        {
            if (imapClient != null && imapClient.Connected)
            {
                try
                {
                    imapClient.DeleteFolder(folderName);
                }
                catch (Exception exp)
                {
                    System.Windows.Forms.MessageBox.Show("Error:" + exp.Message, "Error deleting Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                // The folder leaves the cache even when the server delete failed. Its next UID
                // goes too, so a new folder of the same name starts again.
                mails.Remove(folderName);
                nextUID.Remove(folderName);
                storeMails(filename, mails);
            }
        }

        /// <summary>
        /// Acts only while connected. The new folder is created under selectedFolder with the
        /// server's separator, or at top level when selectedFolder is empty. It is then selected so
        /// its UIDNext becomes the starting mark, added to the cache, and appended under the tree's
        /// selected node. Dictionary.Add throws if the path is already cached.
        /// </summary>
        public void createFolder(string selectedFolder, string folderName, TreeView treeView)
        {
            if (imapClient != null && imapClient.Connected)
            {
                String path = folderName;
                if (selectedFolder.Length != 0)
                {
                    path = selectedFolder + imapClient.GetFolderSeparator() + folderName;
                }
                Console.WriteLine("Create Folder " + path);
                imapClient.CreateFolder(path);
                imapClient.SelectFolder(path);
                mails.Add(path, new List<Mail>());
                // Selecting the new folder first is what makes UIDNext refer to it, so the next
                // "new" fetch begins at its first message.
                nextUID.Add(path, imapClient.UIDNext);
                TreeNode node = new TreeNode(folderName);
                node.Tag = path;
                // Needs a selected node. The new node's Tag is the full path, like the tags built
                // by refreshFolderTreeView.
                treeView.SelectedNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Connects and logs in, and on success refreshes the folder separator from the server. Any
        /// failure returns null.
        /// </summary>
        public IMAP_Client connect(string Server, int port, string username, string password)
        {
            IMAP_Client client = new IMAP_Client();
            try
            {
                client.Connect(Server, port);
                client.Authenticate(username, password);
                // Only the first character of the server's separator string is kept.
                folderSeparator = client.GetFolderSeparator()[0];
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // A socket failure returns null, so getNewMails skips fetching. Other failures
                // show the error and return null as well.
                return null;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Error:" + e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
            return client;
        }

        public RuleManager RuleManager
        {
            get { return rulemanager; }
        }

        /// <summary>
        /// The key collection reflects later changes to the cache.
        /// </summary>
        public Dictionary<String, List<Mail>>.KeyCollection Folders
        {
            get { return mails.Keys; }
        }

        public Dictionary<String, List<Mail>> Mails
        {
            get { return mails; }
        }

        public char FolderSeparator
        {
            get { return folderSeparator; }
        }

    }
    
}
