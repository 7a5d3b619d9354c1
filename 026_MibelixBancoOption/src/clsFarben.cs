using System;
using System.Collections.Generic;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Eine eigene Farbe aus der Tabelle Farben: Typ der Anzeige, Ref (z.B. Kategorie oder
    /// Zeilen-Schlüssel) und Color als ARGB-Wert.
    /// </summary>
    public class clsFarbe
    {
        public int Typ { get; set; }
        public int Ref { get; set; }
        public int Color { get; set; }
    }

    /// <summary>
    /// Die Farben eines Typs.
    /// </summary>
    public class clsFarbTyp
    {
        private readonly Dictionary<int, clsFarbe> mFarben = new Dictionary<int, clsFarbe>();

        /// <summary>
        /// Gibt die Farbe zu RefID zurück, oder null, wenn keine gespeichert ist.
        /// </summary>
        public clsFarbe FarbeByRef(int RefID)
        {
            clsFarbe f;
            return mFarben.TryGetValue(RefID, out f) ? f : null;
        }

        internal void Add(clsFarbe f)
        {
            mFarben[f.Ref] = f;
        }
    }

    /// <summary>
    /// Verwaltet die Farb-Settings (Tabelle Farben: Typ, Ref, Farbe).
    /// </summary>
    public class clsFarben
    {
        private readonly Dictionary<int, clsFarbTyp> mTypen = new Dictionary<int, clsFarbTyp>();

        /// <summary>
        /// Liest alle Farben der Datenbank neu ein.
        /// </summary>
        public void LeseFarben(Connection db)
        {
            mTypen.Clear();
            RecordSet rs = new RecordSet("SELECT Typ, Ref, Farbe FROM Farben", db);
            while (!rs.EOF)
            {
                clsFarbe f = new clsFarbe();
                f.Typ = rs.GetLong("Typ");
                f.Ref = rs.GetLong("Ref");
                f.Color = rs.GetLong("Farbe");
                if (!mTypen.ContainsKey(f.Typ)) mTypen[f.Typ] = new clsFarbTyp();
                mTypen[f.Typ].Add(f);
                rs.MoveNext();
            }
            rs.Close();
        }

        /// <summary>
        /// Gibt die Farben des Typs zurück; ohne gespeicherte Farben eine leere Liste.
        /// </summary>
        public clsFarbTyp Typ(int i)
        {
            clsFarbTyp t;
            return mTypen.TryGetValue(i, out t) ? t : new clsFarbTyp();
        }
    }
}
