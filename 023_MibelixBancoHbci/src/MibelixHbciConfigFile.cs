/*
 * Keeps per-bank, per-user HBCI state in HbciConfig.xml. Under the root, Banken holds one Bank per
 * BLZ child; each Bank holds KSID elements tagged with a Kennung attribute and Benutzer elements
 * with Kennung and SigID children. Every lookup goes through GetBankNode, which reloads the file
 * into m_config, so a change must be saved before the next lookup or it is lost. For that reason,
 * each writer and each node creation calls Save at once. Missing banks, users and nodes are
 * created on demand, and failures are logged and turned into null, the empty string or 1.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Xml.Linq;

namespace Mibelix.Banco.Hbci
{
    public class MibelixHbciConfigFile
    {
        const string ROOT_NODE = "HbciConfig";

        XElement m_config = null;
        /// <summary>
        /// Static directory shared by all instances. When it is empty, Path.Combine yields a bare
        /// file name, which resolves against the working directory.
        /// </summary>
        public static string _pathNeu = "";

        #region functions

        public void SetXmlPath(string path)
        {
            _pathNeu = path;
        }

        /// <summary>
        /// If reading or parsing fails, including when the file is missing, MakeXML puts an empty
        /// skeleton in place and saves it, overwriting any existing file.
        /// </summary>
        public void Load()
        {
            try
            {
                m_config = LoadConfigFile();
                CheckValidXML();
            }
            catch (Exception)
            {
                MakeXML();
                Log.Error("Die HBCI-Config File wurde nicht gefunden.");
            }
        }

        public void Save()
        {
            try
            {
                m_config.Save(ConfigFileName());
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
        }

        #region KSID
        #region node management
        /// <summary>
        /// Nodes tagged with a matching Kennung win; the loop has no break, so with several matches
        /// the last one is used. The text of the last untagged, non-empty node is kept in oldId. A
        /// node created for an unmatched user inherits that text, e.g. an untagged KSID holding ABC
        /// yields a new node holding ABC. The new node has no attribute yet; GetKSID adds it.
        /// </summary>
        XElement GetKSIDNode(string BLZ, string Benutzer)
        {
            try
            {
                XElement bank = GetBankNode(BLZ);

                var ksidNodes =
                                from node in bank.Elements().ToList()
                                where node.Name == "KSID"
                                select node;

                // If the bank has no KSID nodes at all, an empty, untagged node is added and
                // returned.
                if (ksidNodes.Count() == 0)
                {
                    return AddNode(bank, "KSID", "");
                }

                XElement result = null;
                bool found = false;
                string oldId = "";

                for (int i = 0; i < ksidNodes.Count(); i++)
                {
                    if (ksidNodes.ToList()[i].HasAttributes)
                    {
                        if (ksidNodes.ToList()[i].Attribute("Kennung").Value == Benutzer)
                        {
                            result = ksidNodes.ToList()[i];
                            found = true;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(ksidNodes.ToList()[i].Value))
                        {
                            oldId = ksidNodes.ToList()[i].Value;
                        }
                    }
                }

                if (!found)
                {
                    result = AddNode(bank, "KSID", oldId);
                }
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                return null;
            }
        }
        #endregion

        public string GetKSID(string BLZ, string Benutzer)
        {
            try
            {
                XElement node = GetKSIDNode(BLZ, Benutzer);
                if (node != null)
                {
                    // An untagged node is either newly created or inherited from the untagged
                    // form. Tagging it with the user's Kennung and saving lets later lookups match
                    // it directly.
                    if (!node.HasAttributes)
                    {
                        node.SetAttributeValue("Kennung", Benutzer);
                        Save();
                    }
                    return node.Value;
                }
                return "";
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                return "";
            }
        }

        /// <summary>
        /// Setzt für ein Bank und einen Benutzer die KundenSystem ID in der XML-Datei
        /// </summary>
        public void SetKSID(string BLZ, string Benutzer, string KSID)
        {
            try
            {
                XElement node = GetKSIDNode(BLZ, Benutzer);
                // Fallback for a failed lookup. If the bank node is also null, AddNode throws and
                // the catch logs it.
                if (node == null) { node = AddNode(GetBankNode(BLZ), "KSID", ""); }
                node.SetAttributeValue("Kennung", Benutzer);
                node.Value = KSID;
                this.Save();
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
        }
        #endregion
        #region SigID
        /// <summary>
        /// Finds the Benutzer element whose Kennung child equals the user, adding and saving one if
        /// none exists, then returns its first SigID child. A missing SigID is created with the
        /// value 1.
        /// </summary>
        XElement GetSigIDNode(string BLZ, string Benutzer)
        {
            try
            {
                CheckValidXML();

                XElement bank = GetBankNode(BLZ);

                var user = from node in bank.Elements("Benutzer")
                           where node.Element("Kennung").Value == Benutzer
                           select node;

                XElement result;

                if(user.Count()==0)
                {
                    result = new XElement("Benutzer", new XElement("Kennung", Benutzer));
                    bank.Add(result);
                    Save();
                }
                else { result = user.FirstOrDefault(); }

                var sigId = from node in result.Elements()
                            where node.Name == "SigID"
                            select node;

                if (sigId.Count() == 0) { return AddNode(result, "SigID", "1"); }

                return sigId.FirstOrDefault();
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Liest für einen Nutzer der Bank die aktuell gültige Signatur-ID
        /// </summary>
        public int GetSigID(string BLZ, string Benutzer)
        {
            try
            {
                XElement node = GetSigIDNode(BLZ, Benutzer);
                // int.Parse throws on a null node or non-numeric text; the catch then returns 1,
                // the same value a new user starts with.
                return int.Parse(node.Value);
            }
            catch(Exception e)
            {
                Log.Error(e.ToString());
                return 1;
            }
        }

        /// <summary>
        /// Setzt die aktuell gültige Signatur-ID für einen Nutzer der Bank
        /// In aller Regel wendet man dazu IncrementSigID an
        /// </summary>
        public void SetSigID(string BLZ, string Benutzer, int SignaturID)
        {
            try
            {
                // The node comes from a freshly reloaded file, and Save runs before any other
                // lookup can reload and discard the new value.
                XElement node = GetSigIDNode(BLZ, Benutzer);
                node.Value = SignaturID.ToString();
                this.Save();
            }
            catch(Exception e)
            {
                Log.Error(e.ToString());
            }
        }

        /// <summary>
        /// Erhöht für einen Nutzer einer Bank die Signatur-ID um 1
        /// </summary>
        public void IncrementSigID(string BLZ, string Benutzer)
        {
            // Like SetSigID this calls Save, because GetBankNode reloads the file on every
            // lookup.
            try
            {
                XElement node = GetSigIDNode(BLZ, Benutzer);
                // For example, a stored 7 becomes 8; a value that int.Parse rejects is logged and
                // left unchanged.
                int current = int.Parse(node.Value);
                current++;
                node.Value = current.ToString();
                this.Save();
            }
            catch(Exception e)
            {
                Log.Error(e.ToString());
            }
        }
        #endregion

        #region private functions
        /// <summary>
        /// Reloads the file on every call and replaces m_config, so unsaved edits to nodes fetched
        /// earlier are dropped. If loading fails, the error is logged and null is returned.
        /// </summary>
        XElement GetBankNode(string BLZ)
        {
            try
            {
                m_config = LoadConfigFile();
                CheckValidXML();

                var result = from bank in m_config.Descendants("Bank")
                             where bank.Element("BLZ").Value == BLZ
                             select bank;

                if (result.Count() == 0)
                {
                    // Wenn die Bank noch nicht in den Config enthalten ist, wird sie hinzugefügt.
                    XElement bankNode = new XElement("Bank", new XElement("BLZ", BLZ));
                    // New banks go under the first Banken element and are saved at once, so the
                    // next reload still contains them.
                    XElement banken = m_config.Descendants("Banken").FirstOrDefault();
                    banken.Add(bankNode);
                    this.Save();
                    return bankNode;
                }
                return result.FirstOrDefault();
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                return null;
            }
        }

        XElement LoadConfigFile()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // A document with a DTD makes XmlReader throw instead of being read, and with no
            // resolver nothing external is fetched. A missing file also throws; callers catch and
            // log it.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(ConfigFileName(), settings))
            {
                return XElement.Load(reader);
            }
        }

        /// <summary>
        /// Gibt den Namen der Konfigurations-Datei zurück
        /// </summary>
        string ConfigFileName()
        {
            try
            {
                string path = _pathNeu;
                return Path.Combine(path, "HbciConfig.xml");
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                return "";
            }
        }

        /// <summary>
        /// Erstellt einen Knoten mit dem Wert in der Datei
        /// </summary>
        /// <param name="parent">Übergeordneter Knoten</param>
        /// <param name="name">Name des Knotens</param>
        /// <param name="value">Wert des Knotens</param>
        /// <returns>Der neue Knoten</returns>
        XElement AddNode(XElement parent, string name, string value)
        {
            // Saved immediately, because the next GetBankNode call reloads from disk.
            XElement node = new XElement(name, value);
            parent.Add(node);
            Save();
            return node;
        }

        void MakeXML()
        {
            // The skeleton holds only an empty Banken element, which GetBankNode needs in order to
            // add banks.
            m_config = new XElement(ROOT_NODE, new XElement("Banken"));
            Save();
        }

        /// <summary>
        /// A null config, or a root with another name, is replaced by the skeleton and saved, which
        /// discards the loaded content.
        /// </summary>
        void CheckValidXML()
        {
            if (m_config == null) { MakeXML(); }
            else
            {
                if (m_config.Name != ROOT_NODE)
                {
                    MakeXML();
                }
            }
        }
        #endregion

        #endregion
    }
}
