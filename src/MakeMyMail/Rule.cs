/*
 * Holds one filter rule: runRules moves mails whose sender equals emailadr into destfolder while
 * active is set.
 */
using System;
using System.Xml.Serialization;
using LumiSoft.Net.IMAP.Client;
using LumiSoft.Net.IMAP;
using LumiSoft.Net;

namespace MakeMyMail
{
    [Serializable()]
    public class Rule
    {
        /// <summary>
        /// Identifies the rule for getRule(Guid) and delRule.
        /// </summary>
        public Guid uid;
        public string emailadr;
        public string destfolder;
        public string rulename;
        public bool active;
        public string misc1;
        public string misc2;
        public string misc3;

        /// <summary>
        /// Lets a serializer create an empty rule and fill the public fields.
        /// </summary>
        public Rule() { }

        public Rule(Guid uid, string emailadr, string destfolder, string rulename,bool active, string misc1, string misc2, string misc3)
        {
            this.uid = uid;
            this.emailadr = emailadr;
            this.destfolder = destfolder;
            this.rulename = rulename;
            this.active = active;
            this.misc1 = misc1;
            this.misc2 = misc2;
            this.misc3 = misc3;
        }
    }
}
