/*
 * Maps category paths such as "Haus:Miete" to IDs in the Kategorien table, creating any missing
 * levels on the way. Each name in a path is looked up in one shared RecordSet under the ID found
 * for the name before it, starting from parent 0. Income categories are stored with Einnahmen -1
 * and all others with 0. GetKatID handles a single path and guesses its separator from the text,
 * while WriteToDB works through the held MibelixKategorieDaten list and always splits at ':'. The
 * fields mbNewKat and mNewID are shared by these calls and are set again at their start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibelix.Banco.Db;
using System.Windows.Forms;

namespace Mibelix.Banco.Parser
{
    public class MibelixKategorie
    {
        private List<MibelixKategorieDaten> mList;
        private bool mbNewKat = false;
        private int mNewID = 0;

        public MibelixKategorie()
        {
            mList = new List<MibelixKategorieDaten>();
        }

        public void Add(MibelixKategorieDaten cls)
        {
            mList.Add(cls);
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public MibelixKategorieDaten GetKategorie(int ind)
        {
            if (ind < Count)
                return mList[ind];
            else
                return null;
        }

        public void Clear()
        {
            mList.Clear();
        }
        
        /// <summary>
        /// A leading quote means the separator is the character right after the next quote, e.g.
        /// "\"Haus\";Miete" gives ';'. If there is no next quote, or it is the last character, the
        /// result is '§'. Otherwise the most frequent of tab, ';', ':', '§', '~' and '/' wins,
        /// where a later candidate needs a strictly higher count, so ties keep the earlier one. For
        /// example, "Haus:Miete:Strom" gives ':'. With none of these present the result is '§'.
        /// </summary>
        private char FindDelimeter(string sKat)   // Ermittelt Trennzeichen aus übergebenem String
        {
            string d = "§";
            int i = 0;
            if (sKat.Substring(0, 1) == "\"")      // Basisdelimeter setzen, danach mit max. Anzahl abgleichen
            {
                i = sKat.IndexOf("\"", 1);          // Nächsten Text suchen
                if (i > 0 && i + 1 < sKat.Length) d = sKat.Substring(i + 1, 1);
           }
            else
            {
                int s = CountChars(sKat, '\t');
                if (s > 0) d = "\t";
                int t = CountChars(sKat, ';');
                if (t > s) { d = ";"; s = t; }
                t = CountChars(sKat, ':');
                if ((t > s)) { d = ":"; s = t; }
                t = CountChars(sKat, '§');
                if ((t > s)) { d = "§"; s = t; }
                t = CountChars(sKat, '~');
                if ((t > s)) { d = "~"; s = t; return d[0]; }   // Trennzeichen ~ hat Prio
                    t = CountChars(sKat, '/');
                if ((t > s)) { d = "/"; s = t; }
            }
            return d[0];
        }

        static int CountChars(string sLine, char sChar)
        {
            char[] ca = sLine.ToCharArray();
            int i = 0;

                for (int pos = 0; pos < ca.Length; pos++)
                {
                    if (ca[pos] == sChar)
                        i += 1;
                }
            return i;
        }

        public int GetKatID(string sKat, bool bEin, RecordSet rs, Connection db, bool bSave = true)
        {
            mbNewKat = false;
            mNewID = 0;
            // An empty or whitespace-only path yields 0, the same value that means no category.
            if (sKat.Trim().Length == 0) return 0;

            char d = FindDelimeter(sKat);
            string[] arrKat = sKat.Split(d);
            int iEin = bEin ? -1 : 0;
            return GetID(arrKat, iEin, rs, db, bSave);  // Subkats werden ggf. hier angelegt
        }

        public int WriteToDB(Connection db, CallbackDelegate callback)
        {
            int NewCat = 0;
            string[] arrKat;

            RecordSet rs = new RecordSet("Select * from Kategorien", db);
            RecordSet rsm = new RecordSet();
            mNewID = rsm.GetMax("ID", "Kategorien", db) + 1;
            foreach (MibelixKategorieDaten cat in mList)
            {
                arrKat = cat.Name.Split(':');
                int iEin = cat.Einnahme ? -1 : 0;
                mbNewKat = false;
                GetID(arrKat, iEin, rs, db, true);                 // Subkats werden ggf. hier angelegt
                // Counts items that needed at least one new level, not the rows inserted, so a
                // path with two missing levels adds one.
                if (mbNewKat)
                {
                    mNewID += 1; ;
                    NewCat += 1;
                }
            }
            if (mbNewKat) rs.Update();       // Nur wenn neuer Datensatz angelegt wurde
            rs.Close();
            return NewCat;          // Liefert Anzahl neu angelegter Kategorieren
        }

        public delegate void CallbackDelegate(int Status, double pcnt, string Text);

        /// <summary>
        /// Walks the names top-down, and each lookup uses the previous level's ID as parent.
        /// Example: for "Haus","Miete", Haus is found with ID 5, then Miete is looked for under
        /// Parent 5 and inserted there if missing. Returns the ID of the last name, or 0 in test
        /// mode as soon as a level is missing.
        /// </summary>
        private int GetID(string[] arrKat, int iEin, RecordSet rs, Connection db, bool bSave)
        {
            int idKat = 0;
            int id = 0;
            foreach (string sKat in arrKat)
            {
                id = GetKatID(sKat, id, iEin, rs, db);
                if (id == 0)
                {
                      if (!bSave) return 0;           // Nur Test-Modus
                      mbNewKat = true;
                      id = InsertKat(sKat, idKat, iEin, rs, db);
                      mNewID += 1;
                }
                idKat = id; ;
            }
            return id;
        }

        /// <summary>
        /// Scans from the first row on every call. A match needs the exact name, parent ID and
        /// income value. 0 signals not found, and it is also the parent value of top-level rows.
        /// </summary>
        private int GetKatID(string sKat, int idKat, int iEin, RecordSet rs, Connection db)
        {
            rs.MoveFirst();
            while (!rs.EOF)
            {
                if ((rs.GetValue("Kategorie") == sKat) && (rs.GetLong("Parent") == idKat) && (rs.GetLong("Einnahmen") == iEin))
                    return rs.GetLong("ID");
                rs.MoveNext();
            }
            return 0;
        }

        /// <summary>
        /// The new ID is the current maximum ID in Kategorien plus one, read by a separate query
        /// before the row is added to rs.
        /// </summary>
        private int InsertKat(string sKat, int idKat, int iEin, RecordSet rs, Connection db)
        {
            RecordSet rsm = new RecordSet();
            mNewID = rsm.GetMax("ID", "Kategorien", db) + 1;
            rs.AddNew();

            rs.SetLong("ID", mNewID);
            rs.SetValue("Kategorie", sKat);
            rs.SetLong("Parent", idKat);
            rs.SetLong("Einnahmen", iEin);
            rs.Update();
            return mNewID;
        }
    }
}
