using System.Collections.Generic;
using System.Windows.Media;

namespace Mibelix.Banco.Procs
{
    /// <summary>
    /// Beschreibung für AufKategorieDatenClass.
    /// 
    /// Die Kategorie eines Buchungspostens wird in einem BinaryTree gegliedert.
    /// In jedem Blatt kann eine Liste aufgebaut sein.
    ///
    /// Bindungsbeispiele:
    /// Name                         ID     ParentID Einnahme
    /// -1
    ///                              +mChilds-------------
    /// Klassifiziert                0      -1       false
    ///   +mChilds------------------
    /// Nicht Klassifiziert          -100   0        false
    /// Eigene Einahme               201    102      true
    ///   +mChilds------------------
    /// Verschiedene Einnahmen       102    0        false
    ///                              +mChilds-------------------
    /// Privat                       102    -1       false
    /// Rohs                         103    -1       false
    ///   +mChilds---------------------
    /// Mibelix                          223    207      false
    /// Engilz                       12     201      false
    /// Englisch                     207    103      false
    /// </summary>
    public class KategorieDaten
    {
        private string _name;
        /// <summary>
        /// Der Name der Kategorie, z.B. Engisch oder Kino
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { this._name = value; }
        }

        private bool _einnahme;
        /// <summary>
        /// Flag, welche Einnahmen (<c>true</c>) oder Ausgaben (<c>false</c>)
        /// kennzeichnet.
        /// </summary>
        public bool Einnahme
        {
            get { return _einnahme; }
            set { this._einnahme = value; }
        }

        private int _ID;
        /// <summary>
        /// Die eindeutige Kennung dieser Kategorie.
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { this._ID = value; }
        }

        private int _ParentID;
        /// <summary>
        /// Die Kennung der übergeordneten Kategorie
        /// </summary>
        public int ParentID
        {
            get { return _ParentID; }
            set { this._ParentID = value; }
        }

        private List<KategorieDaten> mChilds = new List<KategorieDaten>();
        /// <summary>
        /// Liste untergeordneter Kategorien.
        /// </summary>
        public List<KategorieDaten> Childs
        {
            // This list is the tree that Sort and ItemById walk. ParentID is never consulted, so
            // whoever fills the list keeps the two consistent. Sort compares names by current
            // culture and needs every Name non-null.
            get { return mChilds; }
        }

        /// <summary>
        /// Einträge in der Liste Alphabetisch sortieren
        /// </summary>
        public void Sort()
        {
            // Sortieren
            this.Childs.Sort((x, y) => x.Name.CompareTo(y.Name));

            // Childs der Childs sortieren
            foreach (KategorieDaten i in mChilds) { i.Sort(); }
        }

        #region Eigenschaften
        private bool _IsSelected = false;
        public bool IsSelected
        {
            // No change notification is raised, so WPF bindings do not see values set from code
            // after binding.
            get { return _IsSelected; }
            set { this._IsSelected = value; }
        }

        public string SubText
        {
            get
            {
                // Einnahme wins regardless of id. A non-income category with id 0 or below, such
                // as -100, gets an empty text.
                if (this.Einnahme) return "Einnahme";
                else if (this.ID > 0) return "Ausgabe";
                else return "";
            }
        }

        /// <summary>
        /// Sucht nach der Kategori pe einer bestimmten ID
        /// </summary>
        /// <param name="KatID"></param>
        /// <returns></returns>
        public KategorieDaten ItemById(int KatID)
        {
            // Searches depth-first, this node before its children in list order. The first match
            // wins, so with duplicate ids the result depends on child order and can change after
            // Sort. Returns null when nothing matches.
            if (KatID == this.ID)
                return this;
            else
            {
                foreach (KategorieDaten i in this.mChilds)
                {
                    KategorieDaten k = i.ItemById(KatID);
                    if (k != null) return k;
                }
                return null;
            }
        }
        public Brush GetColor
        {
            get
            {
                // The id test comes first, so ids 0 and below are black even when Einnahme is
                // true. SubText checks Einnahme first, so an income category with ID 0 reads
                // "Einnahme" but is drawn black.
                if (this.ID <= 0) return Brushes.Black;
                else if (this.Einnahme) return Brushes.Green;
                else return Brushes.Red;
            }
        }

        #endregion
    }
}
