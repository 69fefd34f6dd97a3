// Stand-in for LumiSoft.Net's IMAP client: the members MakeMyMail calls, each handed to a
// MailKit ImapClient on a plain (not TLS) connection.
using System;
using System.Collections.Generic;
using System.IO;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;

namespace LumiSoft.Net.IMAP.Client
{
    public class IMAP_Client
    {
        private ImapClient client = new ImapClient();
        private IMailFolder selectedFolder;

        public void Connect(string host, int port)
        {
            client.Connect(host, port, SecureSocketOptions.None);
        }

        public void Authenticate(string userName, string password)
        {
            client.Authenticate(userName, password);
        }

        /// <summary>Logs out and closes the connection; does nothing when not connected.</summary>
        public void Disconnect()
        {
            client.Disconnect(true);
        }

        public bool Connected
        {
            get { return client.IsConnected; }
        }

        public string GetFolderSeparator()
        {
            return client.PersonalNamespaces[0].DirectorySeparator.ToString();
        }

        /// <summary>The full names of all folders, INBOX included.</summary>
        public string[] GetFolders()
        {
            List<string> names = new List<string>();
            foreach (IMailFolder folder in client.GetFolders(client.PersonalNamespaces[0]))
            {
                names.Add(folder.FullName);
            }
            return names.ToArray();
        }

        public void SelectFolder(string folder)
        {
            selectedFolder = client.GetFolder(folder);
            selectedFolder.Open(FolderAccess.ReadWrite);
        }

        public long UIDNext
        {
            get { return selectedFolder.UidNext.Value.Id; }
        }

        public IMAP_FetchItem[] FetchMessages(IMAP_SequenceSet sequenceSet, IMAP_FetchItem_Flags fetchFlags, bool setSeenFlag, bool uidFetchMode)
        {
            MessageSummaryItems items = MessageSummaryItems.UniqueId;
            if ((fetchFlags & IMAP_FetchItem_Flags.Size) != 0) items |= MessageSummaryItems.Size;
            if ((fetchFlags & IMAP_FetchItem_Flags.MessageFlags) != 0) items |= MessageSummaryItems.Flags;
            if ((fetchFlags & IMAP_FetchItem_Flags.Envelope) != 0) items |= MessageSummaryItems.Envelope;
            IList<IMessageSummary> summaries = Fetch(sequenceSet, items, uidFetchMode);

            List<IMAP_FetchItem> fetched = new List<IMAP_FetchItem>();
            List<UniqueId> uids = new List<UniqueId>();
            foreach (IMessageSummary summary in summaries)
            {
                byte[] data = null;
                if ((fetchFlags & IMAP_FetchItem_Flags.Message) != 0)
                {
                    using (Stream stream = selectedFolder.GetStream(summary.UniqueId))
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        stream.CopyTo(buffer);
                        data = buffer.ToArray();
                    }
                }
                bool deleted = summary.Flags.HasValue && (summary.Flags.Value & MessageFlags.Deleted) != 0;
                // Only the \Deleted flag reaches the item, unlike LumiSoft.Net, whose fetch items
                // carry every flag the server returns. The envelope, though requested, is not
                // handed to the item either.
                fetched.Add(new IMAP_FetchItem((int)summary.UniqueId.Id, (int)summary.Size.GetValueOrDefault(), deleted ? IMAP_MessageFlags.Deleted : IMAP_MessageFlags.None, data));
                uids.Add(summary.UniqueId);
            }
            if (setSeenFlag && uids.Count > 0)
            {
                selectedFolder.Store(uids, new StoreFlagsRequest(StoreAction.Add, MessageFlags.Seen) { Silent = true });
            }
            return fetched.ToArray();
        }

        /// <summary>Creates a folder from its full path; a path without separator is top-level.</summary>
        public void CreateFolder(string folderName)
        {
            string name;
            GetParentFolder(folderName, out name).Create(name, true);
        }

        public void DeleteFolder(string folderName)
        {
            client.GetFolder(folderName).Delete();
        }

        public void RenameFolder(string folderName, string newFolderName)
        {
            string name;
            IMailFolder parent = GetParentFolder(newFolderName, out name);
            client.GetFolder(folderName).Rename(parent, name);
        }

        /// <summary>Flags the messages of the selected folder \Deleted and expunges them.</summary>
        public void DeleteMessages(IMAP_SequenceSet sequenceSet, bool uidDeleteMode)
        {
            IList<UniqueId> uids = GetUids(sequenceSet, uidDeleteMode);
            if (uids.Count > 0)
            {
                selectedFolder.Store(uids, new StoreFlagsRequest(StoreAction.Add, MessageFlags.Deleted) { Silent = true });
                selectedFolder.Expunge(uids);
            }
        }

        /// <summary>Moves messages of the selected folder to another folder.</summary>
        public void MoveMessages(IMAP_SequenceSet sequenceSet, string targetFolder, bool uidMoveMode)
        {
            IList<UniqueId> uids = GetUids(sequenceSet, uidMoveMode);
            if (uids.Count > 0)
            {
                selectedFolder.MoveTo(uids, client.GetFolder(targetFolder));
            }
        }

        // The summaries of the messages in the set that exist in the selected folder.
        private IList<IMessageSummary> Fetch(IMAP_SequenceSet sequenceSet, MessageSummaryItems items, bool uidMode)
        {
            FetchRequest request = new FetchRequest(items);
            if (uidMode)
            {
                UniqueId last = sequenceSet.End < 0 ? UniqueId.MaxValue : new UniqueId((uint)sequenceSet.End);
                return selectedFolder.Fetch(new UniqueIdRange(new UniqueId((uint)sequenceSet.Start), last), request);
            }
            if (selectedFolder.Count == 0)
            {
                return new List<IMessageSummary>();
            }
            return selectedFolder.Fetch((int)sequenceSet.Start - 1, (int)sequenceSet.End - (sequenceSet.End < 0 ? 0 : 1), request);
        }

        private IList<UniqueId> GetUids(IMAP_SequenceSet sequenceSet, bool uidMode)
        {
            List<UniqueId> uids = new List<UniqueId>();
            foreach (IMessageSummary summary in Fetch(sequenceSet, MessageSummaryItems.UniqueId, uidMode))
            {
                uids.Add(summary.UniqueId);
            }
            return uids;
        }

        private IMailFolder GetParentFolder(string path, out string name)
        {
            int separator = path.LastIndexOf(GetFolderSeparator()[0]);
            name = path.Substring(separator + 1);
            if (separator < 0)
            {
                return client.GetFolder(client.PersonalNamespaces[0]);
            }
            return client.GetFolder(path.Substring(0, separator));
        }
    }
}
