// Stand-in for LumiSoft.Net's IMAP fetch items: what a FETCH gave for one message.
using System;

namespace LumiSoft.Net.IMAP
{
    [Flags]
    public enum IMAP_FetchItem_Flags
    {
        UID = 1,
        Size = 2,
        MessageFlags = 4,
        Message = 8,
        Envelope = 16,
    }

    [Flags]
    public enum IMAP_MessageFlags
    {
        None = 0,
        Deleted = 8,
    }

    public class IMAP_FetchItem
    {
        private int uid;
        private int size;
        private IMAP_MessageFlags messageFlags;
        private byte[] messageData;

        internal IMAP_FetchItem(int uid, int size, IMAP_MessageFlags messageFlags, byte[] messageData)
        {
            this.uid = uid;
            this.size = size;
            this.messageFlags = messageFlags;
            this.messageData = messageData;
        }

        public int UID
        {
            get { return uid; }
        }

        public int Size
        {
            get { return size; }
        }

        public IMAP_MessageFlags MessageFlags
        {
            get { return messageFlags; }
        }

        /// <summary>The whole message as sent by the server, or null when it was not fetched.</summary>
        public byte[] MessageData
        {
            get { return messageData; }
        }
    }
}
