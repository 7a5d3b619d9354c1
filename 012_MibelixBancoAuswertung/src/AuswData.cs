/*
 * Holds the options and results of one evaluation run: a selected account list, period bounds,
 * display flags, and a result table of rows and cells. The constructor creates an empty account
 * list and an empty AuswDataTable, and sets the strings to empty, the flags to false and KontoID
 * to -1. Callers fill Konten through KontenClear, KontoSet and KontoGet, bounded by KontoCount.
 * Cell text and amounts are read back through Data and Value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Mibelix.Banco.Auswertung
{
    public class AuswData
    {
        /// <summary>
        /// The constructor creates this list, and the Konto methods below all work on it. Assigning
        /// null to this public field would make those methods throw.
        /// </summary>
        public List<clsKonto> Konten;
        /// <summary>
        /// These three lists are not created by the constructor and stay null until a caller
        /// assigns them.
        /// </summary>
        public List<int> AuswahlIDs;
        public List<int> OutlineLevel;
        public List<string> AuswahlNamen;

        /// <summary>
        /// Variante, AuswKonto, dVon, dBis and NoSaldo are not set in the constructor. They keep
        /// their type defaults: the first enum value, null, DateTime.MinValue and false.
        /// </summary>
        private Global.eVariante f_Variante;
        /// <summary>
        /// The constructor sets this to -1, so a freshly built object has that value until a real
        /// ID is assigned.
        /// </summary>
        private int f_KontoID;
        private string[] f_AuswKonto;
        private string f_Bereich;
        private DateTime f_dVon;
        private DateTime f_dBis;
        private bool f_AnzeigeUms;
        private bool f_AktMonth;
        private bool f_Umbuchung;
        private bool f_HauptKatSumme;
        private bool f_NullAnzeigen;
        private bool f_NurSumme;
        private bool f_NoSaldo;
        private bool f_EinzelKto;
        private bool f_Notizen;
        private int f_Darstellung;
        private AuswDataTable f_Data;
        private string f_Titel;
        private string f_Waehrung;
        private int f_iAnzAuswahl;
        private string f_BisString;
        private string f_GraphSettings;
        private string f_Name;
        private string f_Einstellung;
        private int f_Kostenstelle;
        private string f_AuswerString;

        #region Properties

        public Global.eVariante Variante
        {
            get { return f_Variante; }
            set { f_Variante = value; }
        }

        public int KontoID
        {
            get { return f_KontoID; }
            set { f_KontoID = value;}   
        }

        public string[] AuswKonto
        {
            get { return f_AuswKonto; }
            set { f_AuswKonto = value; }
        }

        public string Bereich
        {
            get { return f_Bereich; }
            set { f_Bereich = value; }
        }

        public DateTime dVon
        {
            get { return f_dVon; }
            set { f_dVon = value; }
        }

        public DateTime dBis
        {
            get { return f_dBis; }
            set { f_dBis = value; }
        }

        public bool AnzeigeUms
        {
            get { return f_AnzeigeUms; }
            set { f_AnzeigeUms = value; }
        }

        public bool AktMonth
        {
            get { return f_AktMonth; }
            set { f_AktMonth = value; }
        }

        public bool Umbuchung
        {
            get { return f_Umbuchung; }
            set { f_Umbuchung = value; }
        }

        public bool HauptKatSumme
        {
            get { return f_HauptKatSumme; }
            set { f_HauptKatSumme = value; }
        }

        public bool NullAnzeigen
        {
            get { return f_NullAnzeigen; }
            set { f_NullAnzeigen = value; }
        }

        public bool NurSumme
        {
            get { return f_NurSumme; }
            set { f_NurSumme = value; }
        }

        public bool NoSaldo
        {
            get { return f_NoSaldo; }
            set { f_NoSaldo = value; }
        }

        public bool EinzelKto
        {
            get { return f_EinzelKto; }
            set { f_EinzelKto = value; }
        }

        public bool Notizen
        {
            get { return f_Notizen; }
            set { f_Notizen = value; }
        }

        public int Darstellung
        {
            get { return f_Darstellung; }
            set { f_Darstellung = value; }
        }

        /// <summary>
        /// The property name differs from its backing field f_Data, and Data and Value below read
        /// from this table.
        /// </summary>
        public AuswDataTable cData
        {
            get { return f_Data; }
            set { f_Data = value; }
        }

        public string Titel
        {
            get { return f_Titel; }
            set { f_Titel = value; }
        }

        public string Waehrung
        {
            get { return f_Waehrung; }
            set { f_Waehrung = value; }
        }

        public int iAnzAuswahl
        {
            get { return f_iAnzAuswahl; }
            set { f_iAnzAuswahl = value; }
        }

        public string BisString
        {
            get { return f_BisString; }
            set { f_BisString = value; }
        }

        public string GraphSettings
        {
            get { return f_GraphSettings; }
            set { f_GraphSettings = value; }
        }

        public string Name
        {
            get { return f_Name; }
            set { f_Name = value; }
        }

        public string Einstellung
        {
            get { return f_Einstellung; }
            set { f_Einstellung = value; }
        }

        public int Kostenstelle
        {
            get { return f_Kostenstelle; }
            set { f_Kostenstelle = value; }
        }

        /// <summary>
        /// Backed by f_AuswerString, not by a field named after the property.
        /// </summary>
        public string VariantenString
        {
            get { return f_AuswerString; }
            set { f_AuswerString = value; }
        }

        #endregion

        /// <summary>
        /// Every set here goes through the public property, so any logic later added to a setter
        /// also runs during construction.
        /// </summary>
        public AuswData()
        {
            Konten = new List<clsKonto>();
            cData = new AuswDataTable();
            KontoID = -1;
            Bereich = "";
            AnzeigeUms = false;
            AktMonth = false;
            Umbuchung = false;
            HauptKatSumme = false;
            NullAnzeigen = false;
            NurSumme = false;
            EinzelKto = false;
            Notizen = false;
            Darstellung = 0;
            Titel = "";
            Waehrung = "";
            iAnzAuswahl = 0;
            BisString = "";
            GraphSettings = "";
            Name = "";
            Einstellung = "";
            Kostenstelle = 0;
            VariantenString = "";
        }

        #region Konten_KlassenVariable
        public void KontenClear()
        {
            Konten.Clear();
        }

        /// <summary>
        /// Appends without checking, so the same account can be added twice and is then returned at
        /// two indexes.
        /// </summary>
        public void KontoSet(clsKonto c)
        {
            Konten.Add(c);
        }

        /// <summary>
        /// Only the upper bound is checked. With three accounts, KontoGet(2) returns the third and
        /// KontoGet(3) returns null, but a negative index reaches the List indexer and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public clsKonto KontoGet(int ind)
        {
            if (ind < Konten.Count)
                return Konten[ind];
            else
                return null;
        }

        /// <summary>
        /// Reads the live list count, so it changes as soon as KontoSet or KontenClear is called.
        /// </summary>
        public int KontoCount
        {
            get
            {
                return Konten.Count;
            }
        }

        #endregion

        /// <summary>
        /// Indexes cData.mRows by iRow and returns the Data text of the cell that the row's Data
        /// method gives for iCol. Neither index is checked here.
        /// </summary>
        public string Data(int iRow, int iCol)
        {
            return cData.mRows[iRow].Data(iCol).Data;
        }

        /// <summary>
        /// Same lookup as Data, but returns the cell's Betrag as a double instead of its text.
        /// </summary>
        public Double Value(int iRow, int iCol)
        {
            return cData.mRows[iRow].Data(iCol).Betrag;
        }


    }
}
