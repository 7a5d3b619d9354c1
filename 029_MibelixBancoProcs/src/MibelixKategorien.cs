/*
 * Reads every row of the Kategorien table into a dictionary keyed by ID, then hangs each row under
 * its parent's Childs. Only rows without a usable parent stay in the top-level list. Lookups by ID
 * ask each top-level item in turn. GetKatID walks a colon-separated path through a caller-supplied
 * RecordSet and can add missing levels both to that RecordSet and to the in-memory tree. Show
 * binds the top-level list to a WPF TreeView through a hierarchical template over Childs.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.Procs
{
    /// <summary>
    /// Kategorienbaum aus der Tabelle Kategorien (ID, Kategorie, Parent, Einnahmen -1/0).
    /// Items enthält die Hauptkategorien (Parent 0), die Unterkategorien hängen in Childs.
    /// </summary>
    public class MibelixKategorien
    {
        private List<KategorieDaten> mItems = new List<KategorieDaten>();

        public MibelixKategorien(Connection db) : this(db, false)
        {
        }

        /// <summary>
        /// Mit bSortiert werden alle Ebenen alphabetisch sortiert.
        /// </summary>
        public MibelixKategorien(Connection db, bool bSortiert)
        {
            // Rows are linked only after all of them are read, so a child row that comes before
            // its parent in ID order still finds that parent. A repeated ID keeps the later row.
            Dictionary<int, KategorieDaten> alle = new Dictionary<int, KategorieDaten>();
            List<int> parents = new List<int>();
            RecordSet rs = new RecordSet("SELECT * FROM Kategorien ORDER BY ID", db);
            rs.MoveFirst();
            while (!rs.EOF)
            {
                KategorieDaten k = new KategorieDaten();
                k.ID = rs.GetLong("ID");
                k.Name = rs.GetValue("Kategorie");
                k.ParentID = rs.GetLong("Parent");
                k.Einnahme = rs.GetLong("Einnahmen") != 0;
                alle[k.ID] = k;
                rs.MoveNext();
            }
            rs.Close();
            foreach (KategorieDaten k in alle.Values)
            {
                KategorieDaten p;
                // A row whose Parent is its own ID, or names an ID that was not loaded, becomes a
                // top-level item instead of a child.
                if (k.ParentID != k.ID && alle.TryGetValue(k.ParentID, out p))
                    p.Childs.Add(k);
                else
                    mItems.Add(k);
            }
            if (bSortiert)
            {
                // Here only the top-level list is compared by Name; each item's own Sort call
                // handles the levels below it.
                mItems.Sort((x, y) => x.Name.CompareTo(y.Name));
                foreach (KategorieDaten k in mItems) k.Sort();
            }
        }

        public List<KategorieDaten> Items
        {
            get { return mItems; }
        }

        /// <summary>
        /// Sucht die Kategorie in allen Ebenen, null wenn es sie nicht gibt.
        /// </summary>
        public KategorieDaten ItemById(int KatID)
        {
            foreach (KategorieDaten k in mItems)
            {
                // Top-level items are searched in list order, and the first non-null match is
                // returned.
                KategorieDaten f = k.ItemById(KatID);
                if (f != null) return f;
            }
            return null;
        }

        public string NameByID(int KatID)
        {
            KategorieDaten k = ItemById(KatID);
            return k == null ? "" : k.Name;
        }

        /// <summary>
        /// ID der Kategorie zu einem Pfad "Haupt:Unter" (Einnahme oder Ausgabe). Fehlende Ebenen
        /// werden mit bAnlegen in rs angelegt, sonst ergibt ein fehlender Name 0.
        /// </summary>
        public int GetKatID(string sKat, bool bEinnahme, RecordSet rs, Connection db, bool bAnlegen)
        {
            int id = 0;
            int iEin = bEinnahme ? -1 : 0;
            if (string.IsNullOrWhiteSpace(sKat)) return 0;
            // For "Auto:Tanken", the code first looks for "Auto" with Parent 0, then for "Tanken"
            // with Parent set to the ID found for "Auto".
            foreach (string sName in sKat.Split(':'))
            {
                int parent = id;
                id = 0;
                rs.MoveFirst();
                while (!rs.EOF)
                {
                    // Name, parent and the Einnahmen flag (-1 for income, 0 for expense) must all
                    // match, so an income category and an expense category with the same name are
                    // kept apart.
                    if (rs.GetValue("Kategorie") == sName && rs.GetLong("Parent") == parent && rs.GetLong("Einnahmen") == iEin)
                    {
                        id = rs.GetLong("ID");
                        break;
                    }
                    rs.MoveNext();
                }
                if (id == 0)
                {
                    // Without bAnlegen, any missing level gives 0, even if the earlier levels were
                    // found.
                    if (!bAnlegen) return 0;
                    id = rs.AddNew("ID", "Kategorien");
                    rs.SetValue("Kategorie", sName);
                    rs.SetLong("Parent", parent);
                    rs.SetLong("Einnahmen", iEin);
                    rs.Update();
                    KategorieDaten k = new KategorieDaten { ID = id, Name = sName, ParentID = parent, Einnahme = bEinnahme };
                    KategorieDaten p = ItemById(parent);
                    // Adding the new category to the tree keeps later ItemById and NameByID calls
                    // in step with the table; a parent of 0 puts it at the top level.
                    if (p != null) p.Childs.Add(k); else mItems.Add(k);
                }
            }
            return id;
        }

        /// <summary>
        /// Zeigt den Kategorienbaum (nur Anzeige, alle Kategorien) in der TreeView; die Einträge
        /// sind die KategorieDaten, Einnahmen grün, Ausgaben rot.
        /// </summary>
        public void Show(TreeView tv, bool bBearbeiten, bool bAlle)
        {
            FrameworkElementFactory txt = new FrameworkElementFactory(typeof(TextBlock));
            txt.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            txt.SetBinding(TextBlock.ForegroundProperty, new Binding("GetColor"));
            HierarchicalDataTemplate tpl = new HierarchicalDataTemplate(typeof(KategorieDaten));
            tpl.ItemsSource = new Binding("Childs");
            tpl.VisualTree = txt;
            tv.ItemTemplate = tpl;
            // Clearing ItemsSource first makes the TreeView rebuild even when the same list
            // instance is assigned again.
            tv.ItemsSource = null;
            tv.ItemsSource = mItems;
        }
    }
}
