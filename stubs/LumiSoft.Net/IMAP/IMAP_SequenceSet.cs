// Stand-in for LumiSoft.Net's IMAP sequence set: holds the one range ("5", "5:9", "1:*") that
// MakeMyMail parses.
using System;

namespace LumiSoft.Net.IMAP
{
    public class IMAP_SequenceSet
    {
        private long start;
        private long end;

        public void Parse(string sequenceSet)
        {
            string[] bounds = sequenceSet.Split(':');
            start = long.Parse(bounds[0]);
            if (bounds.Length == 1)
                end = start;
            else
                end = bounds[1] == "*" ? -1 : long.Parse(bounds[1]);
        }

        /// <summary>The first number of the range.</summary>
        internal long Start
        {
            get { return start; }
        }

        /// <summary>The last number of the range, -1 for "*".</summary>
        internal long End
        {
            get { return end; }
        }
    }
}
