/*
 * Holds one cell of an evaluation grid: its display text, its amount, an SQL string and position
 * data. Every constructor with parameters passes through AddNewDataCell, which derives the display
 * text and rounds the amount. SQLZusatz, Filter, RowKey and RowLevel are never set there and stay
 * null or 0 until assigned through their properties.
 */
using System;

namespace Mibelix.Banco.Auswertung
{
    public class AuswDataCell
    {
        private string sData;
        private double dBetrag;
        private string sSQL;
        private string sSQLZusatz;
        private string sFilter;
        private bool bFixed;
        private int iCol;
        private int iRowKey;
        private int iRowLevel;
        private int iRowData;
        private bool bBetrag;

        public string Data
        {
            get { return sData; }
            set { sData = value; }
        }
        public double Betrag
        {
            get { return dBetrag; }
            set { dBetrag = value; }
        }
        public string SQL
        {
            get { return sSQL; }
            set { sSQL = value; }
        }
        public string SQLZusatz
        {
            get { return sSQLZusatz; }
            set { sSQLZusatz = value; }
        }
        public string Filter
        {
            get { return sFilter; }
            set { sFilter = value; }
        }
        public bool IsFixed
        {
            get { return bFixed; }
            set { bFixed = value; }
        }
        public int Col
        {
            get { return iCol; }
            set { iCol = value; }
        }
        public int RowKey
        {
            get { return iRowKey; }
            set { iRowKey = value; }
        }
        public int RowLevel
        {
            get { return iRowLevel; }
            set { iRowLevel = value; }
        }
        public int RowData
        {
            get { return iRowData; }
            set { iRowData = value; }
        }
        public bool isBetrag
        {
            get { return bBetrag; }
            set { bBetrag = value; }
        }

        public AuswDataCell() { }

        /// <summary>
        /// Marks the cell as fixed and sets RowData to 0.
        /// </summary>
        public AuswDataCell(int iCol, string sData, double dBetrag, bool bBetrag, string sSQL)
        {
            AddNewDataCell(iCol, sData, dBetrag, bBetrag, true, sSQL, 0);
        }
        public AuswDataCell(int iCol, string sData, double dBetrag, bool bBetrag, bool bFixed, string sSQL)
        {
            AddNewDataCell(iCol, sData, dBetrag, bBetrag, bFixed, sSQL, 0);
        }
        public AuswDataCell(int iCol, string sData, double dBetrag, bool bBetrag, bool bFixed, string sSQL, int rData)
        {
            AddNewDataCell(iCol, sData, dBetrag, bBetrag, bFixed, sSQL, rData);
        }
        /// <summary>
        /// Leaves SQL as an empty string rather than null, and RowData at 0.
        /// </summary>
        public AuswDataCell(int iCol, string sData, double dBetrag, bool bBetrag, bool bFixed)
        {
            AddNewDataCell(iCol, sData, dBetrag, bBetrag, bFixed, "", 0);
        }


        /// <summary>
        /// sData must not be null, because its Length is read before anything else.
        /// </summary>
        private void AddNewDataCell(int iCol, string sData, double dBetrag, bool bBetrag, bool bFixed, string sSQL, int rData)
        {
            Col = iCol;
            // The text is built from the amount only when sData is empty; any non-empty sData is
            // used as given.
            if (sData.Length == 0)
            {
                // A zero amount gives empty text unless Global.gAusw.NullAnzeigen is set;
                // otherwise the amount is shown via ToString, so the decimal separator follows the
                // current culture.
                if (dBetrag == 0 && !Global.gAusw.NullAnzeigen)
                    Data = "";
                else
                    Data = dBetrag.ToString();
            }
            else
                Data = sData;

            // Only Betrag is rounded to two places, while the text keeps the unrounded value:
            // dBetrag 3.14159 with empty sData gives Data "3.14159" but Betrag 3.14.
            Betrag = Math.Round(dBetrag, 2);
            isBetrag = bBetrag;
            IsFixed = bFixed;
            SQL = sSQL;
            RowData = rData;
        }

    }
}
