/*
 * Manages the in-memory rule list. initRules must run first, because the list stays null until
 * then. It loads rules.xml from profileRulesFolder, merges any other .xml rule files found there,
 * saves the result back to rules.xml, and deletes the merged files. saveRules rewrites rules.xml
 * from the current list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LumiSoft.Net.IMAP.Client;
using LumiSoft.Net.IMAP;
using LumiSoft.Net;

namespace MakeMyMail
{
    public class RuleManager
    {
        private List<Rule> rulelist;
        /// <summary>
        /// Paths are built by plain concatenation, so the value must end with a path separator.
        /// </summary>
        private string profileRulesFolder = @".\";

        public string ProfileRulesFolder
        {
            get { return profileRulesFolder; }
            set { profileRulesFolder = value; }
        }

        public int getRulesCount()
        {
            return rulelist.Count;
        }

        public Rule getRule(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..count-1.
            return rulelist[index];
        }

        public Rule getRule(Guid id)
        {
            foreach (Rule rule in rulelist)
            {
                if (rule.uid == id)
                {
                    return rule;
                }
            }
            return null;
        }

        /// <summary>
        /// Each new rule gets a fresh Guid. Returns false only if adding to the list throws.
        /// </summary>
        public bool addRule(string emailadr, string destfolder, string rulename, bool active, string misc1, string misc2, string misc3)
        {
            Guid id = System.Guid.NewGuid();
            try
            {
                rulelist.Add(new Rule(id, emailadr, destfolder, rulename, active, misc1, misc2, misc3));
                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }

        public bool delRule(Guid id)
        {
            Console.WriteLine(id);
            foreach (Rule rule in rulelist)
            {
                // Returns right after the first removal, so the foreach never continues over the
                // modified list.
                if (rule.uid.CompareTo(id) == 0)
                {
                    rulelist.Remove(rule);
                    Console.WriteLine("Delete rule");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 on success, 1 when rules.xml is absent, 4 or 3 when importing other files
        /// fails, and 2 when saving fails. A later code overwrites an earlier one. Exceptions from
        /// reading rules.xml itself are not caught here.
        /// </summary>
        public int initRules()
        {
            int errorcode = 0;
            // Reset, so an absent rules.xml leaves null and becomes an empty list below.
            rulelist = null;
            if (loadRules() == false)
            {
                errorcode = 1;
            }
            if (rulelist == null)
            {
                rulelist = new List<Rule>();
            }
            // read in old user profile based rules
            XmlFileSerializer<List<Rule>> rulefileserializer = new XmlFileSerializer<List<Rule>>();
            List<System.IO.FileInfo> imported = new List<System.IO.FileInfo>();
            try
            {
                // get all rule-files
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(profileRulesFolder);
                // A missing folder makes GetFiles throw, which ends the import with code 3.
                foreach (System.IO.FileInfo fileInfo in di.GetFiles("*.xml"))
                {
                    // Every other .xml file is merged into the list and deleted once rules.xml
                    // holds it, so it is imported only once.
                    if (fileInfo.Name != "rules.xml")
                    {
                        // load them
                        rulelist.AddRange(rulefileserializer.Deserialize(di.FullName + fileInfo.Name));
                        imported.Add(fileInfo);
                    }
                }
            }
            catch (System.IO.FileNotFoundException exp)
            {
                Console.WriteLine(exp);
                errorcode = 4;
            }
            catch (Exception exp)
            {
                errorcode = 3;
            }
            // save list into file of current user profile
            if (saveRules() == false)
            {
                errorcode = 2;
            }
            else
            {
                // clean up
                imported.ForEach(fileInfo => fileInfo.Delete());
            }
            return errorcode;
        }

        public bool loadRules()
        {
            XmlFileSerializer<List<Rule>> rulefileserializer = new XmlFileSerializer<List<Rule>>();
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(profileRulesFolder + "rules.xml");
            if (fileInfo.Exists == true)
            {
                // Returns true whenever the file exists, whatever the deserializer returns.
                rulelist = rulefileserializer.Deserialize(profileRulesFolder + "rules.xml");
                return true;
            }
            return false;
        }

        public bool saveRules()
        {
            XmlFileSerializer<List<Rule>> rulefileserializer = new XmlFileSerializer<List<Rule>>();
            try
            {
                rulefileserializer.Serialize(profileRulesFolder + "rules.xml", rulelist);
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(null, "Error:" + ex.Message + "\nMakeMyMail couldn't save the current user profile specific filter-rules.\nAll filter-rule changes since the last start are lost.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }
    }
}
