/*
 * Maps a row of the current evaluation table to a series colour. The row's label in column 0 and
 * the evaluation variant give a colour-type number and an ID. The colour options are asked for
 * that pair first. Only when they hold no colour is a built-in one picked: fixed values for
 * income, expense and saldo rows, otherwise a 27-entry palette chosen by row number. The result is
 * returned as an ARGB integer or a WPF brush, and each lookup leaves its type and ID in the public
 * fields mTyp and mID.
 */
using System;
using System.Linq;
using System.Drawing;
using Mibelix.Banco.Option;
using System.Globalization;

namespace Mibelix.Banco.Auswertung
{
    public static class clsAuswColor
    {
        #region Farben-Ermittlung
        /*
        * Farben-Zuweisung für die Datazeilen der Auswertung
        * Kein spezielles Einzelkonto-> Standard (Blau-Töne?)
        * Einzelkonto -> Kategorie-Farben, Datenzeilen in den Farben der Kategorien
         */
        public static int mTyp = 0;
        /// <summary>
        /// Holds the ID of the last lookup: the caller's iID when it is positive, else the ID
        /// derived from the row. mTyp holds the matching type.
        /// </summary>
        public static int mID = 0;
        /// <summary>
        /// Copies the alpha, red, green and blue channels of the computed colour into a WPF colour,
        /// so WPF controls can use the same colour that GetSeriaColor returns as an integer.
        /// </summary>
        public static System.Windows.Media.SolidColorBrush GetSeriaColorAsBrush(int iRow, int iID)
        {
            Color mFarbe = GetSeriaColorAsColor(iRow, iID);
            byte a = mFarbe.A;
            byte r = mFarbe.R;
            byte g = mFarbe.G;
            byte b = mFarbe.B;
            System.Windows.Media.SolidColorBrush backgroundcolor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(a, r, g, b));
            return backgroundcolor;
        }

        /// <summary>
        /// Returns the colour as a packed ARGB integer, the form the chart series in Chart take.
        /// </summary>
        public static int GetSeriaColor(int iRow, int iID)
        {
            Color mFarbe = new Color();
            mFarbe = GetSeriaColorAsColor(iRow, iID);

            return mFarbe.ToArgb();
        }

        /// <summary>
        /// For a negative row, it returns the default Color value and leaves mTyp and mID
        /// unchanged. Otherwise the variant switch picks the type and ID, and any ID from -4 to 0
        /// is then replaced by the ID of a known label.
        /// </summary>
        private static Color GetSeriaColorAsColor(int iRow, int iID)
        {
            Color mFarbe = new Color();
            int ID = 0;
            int Typ = 0;
            string _Data = "";

            if (iRow > -1)
            {
                _Data = Global.gAusw.Data(iRow, 0).Trim();

                switch (Global.gAusw.Variante)
                {
                    //Ergebnis-Auswertung
                    //z.B in den top-level eigenen Farben für Einnahmen und Ausgaben
                    case Global.eVariante.EinAus:
                        // In the EinAus variant, the top-level Einnahmen, Ausgaben and Saldo rows
                        // get -13, -14 and -15. Other rows take their RowData offset by -1000 when
                        // the label contains "Einnahmen:" and by -3000 otherwise, so RowData 7
                        // gives -993 or -2993.
                        Typ = 5;
                        if (_Data == "Einnahmen")
                            ID = -13;
                        else if (_Data == "Ausgaben")
                            ID = -14;
                        else if (_Data == "Saldo")
                            ID = -15;
                        else
                        // Zeilen nach Konto-Typen
                        if (_Data.Contains("Einnahmen:"))
                            ID = Global.gAusw.cData.Data(iRow).RowData + -1000;
                        else
                            ID = Global.gAusw.cData.Data(iRow).RowData + -3000;
                    break;
                
                    case Global.eVariante.Aus:
                        // For a single account, each row uses its RowData offset by -3000;
                        // otherwise every row shares -14.
                        if (Global.gAusw.EinzelKto)
                            ID = Global.gAusw.cData.Data(iRow).RowData + -3000;
                        else
                            ID = -14;

                        Typ = 5;
                        break;
                
                    case Global.eVariante.Ein:
                        // Mirrors the Aus case, using the -1000 offset and the shared ID -13.
                        if (Global.gAusw.EinzelKto)
                            ID = Global.gAusw.cData.Data(iRow).RowData + -1000;
                        else
                            ID = -13;
                      
                        Typ = 5;
                        break;
                
                    case Global.eVariante.Kontostand:
                        // With type 6, the Summe row gets -15 and every other row uses its RowData
                        // directly.
                        if (_Data == "Summe")
                            ID = -15;
                        else
                            ID = Global.gAusw.cData.Data(iRow).RowData;

                        Typ = 6;
                        break;

                    case Global.eVariante.KategorieVergleich:
                        // With type 3, the two rows without category get -13 or -14 and the rest
                        // use their RowData.
                        if (_Data == "Einnahmen ohne Kat.")
                            ID = -13;
                        else if (_Data == "Ausgaben ohne Kat.")
                            ID = -14;
                        else
                            ID = Global.gAusw.cData.Data(iRow).RowData;

                        Typ = 3; 
                        break;
                
                    default:
                        // Any other variant uses the row's AuswahlID with type 4.
                        ID = Global.gAusw.cData.Data(iRow).AuswahlID;
                        Typ = 4;
                        break;
                }

                // For example, in the default variant a row labelled Summe with AuswahlID 0 gets
                // -10. A label not listed here keeps its ID in this range.
                if (ID < 1 && ID > -5)
                {
                    if (_Data == "Summe")
                        ID = -10;
                    else if (_Data == "Saldo")
                        ID = -15;
                    else if (_Data == "Einnahmen ohne Kat.")
                        ID = -11;
                    else if (_Data == "Ausgaben ohne Kat.")
                        ID = -12;
                    else if (_Data == "Einnahmen")
                        ID = -13;
                    else if (_Data == "Ausgaben")
                        ID = -14;
                }
                  
                mTyp = Typ;
                // GetColor receives the derived ID, not iID; iID only changes what mID records.
                mID = (iID > 0 ? iID : ID);
                return GetColor(Typ, ID, iRow);

            }
            else return mFarbe;
        }

        /// <summary>
        /// The options table for the type is asked first, with the ID as key, and a stored colour
        /// is returned unchanged.
        /// </summary>
        private static Color GetColor(int iTyp, int ID, int iRow)
        {
            Option.clsFarbe mColor;

            mColor = MibelixOption.Farben.Typ(iTyp).FarbeByRef(ID);
           
            if (mColor != null)
            {
                Color mColor2 = new Color();
                mColor2 = System.Drawing.Color.FromArgb(mColor.Color);
                return mColor2;
            }
            else
            {
                int mRed = 0;
                int mGreen = 0;
                int mBlue = 0;

                // When no colour is stored, the fallback depends on the type. Type 5 in
                // single-account mode, and every type other than 3 and 5, use the row palette.
                // Otherwise type 5 gives 21,211,21 for ID 0 or -13 and 248,88,6 for any other ID.
                // Type 3 gives those two colours for -13 and -14 and the palette for the rest.
                switch (iTyp)
                {
                    case 5:
                        if (Global.gAusw.EinzelKto)
                            GetDefaultColor(iRow, ref mRed, ref mGreen, ref mBlue);
                        else
                        {
                            if (ID == 0 || ID == -13)
                            {
                                mRed = 21; mGreen = 211; mBlue = 21;
                            }
                            else
                            {
                                mRed = 248; mGreen = 88; mBlue = 6;
                            }
                        }
                        break;

                    case 3:
                        if (ID == -13)
                        {
                            mRed = 21; mGreen = 211; mBlue = 21;
                        }
                        else if (ID == -14)
                        {
                            mRed = 248; mGreen = 88; mBlue = 6;
                        }
                        else
                            GetDefaultColor(iRow, ref mRed, ref mGreen, ref mBlue);
                        break;

                    default:
                        GetDefaultColor(iRow, ref mRed, ref mGreen, ref mBlue);
                        break;
                }

                // ID -15 overrides whatever colour the switch chose.
                if (ID == -15)
                {
                    // In the two start modes, the saldo colour comes from the AusWertSalden
                    // setting as hex text read in pairs from the end: characters 6-7 are red, 4-5
                    // green and 2-3 blue, so "00102030" gives red 48, green 32, blue 16, and
                    // characters 0-1 are ignored. A parse failure or a string that is too short
                    // falls back to 254,155,49.
                    if (Global.gModus == Global.eModus.modChangeStart ||
                        Global.gModus == Global.eModus.modStart)
                    {
                        try
                        {
                            String mHexColor = MibelixOption.GetSetting(MibelixOption.mibelixSettings.AusWertSalden);
                            mRed = Int32.Parse(mHexColor.Substring(6, 2),  NumberStyles.HexNumber);
                            mGreen = Int32.Parse(mHexColor.Substring(4, 2), NumberStyles.HexNumber);
                            mBlue = Int32.Parse(mHexColor.Substring(2, 2), NumberStyles.HexNumber);
                        }
                        catch
                        {
                            mRed = 254;
                            mGreen = 155;
                            mBlue = 49;
                        }
                    }
                    else
                    {
                        // In every other mode the saldo colour is fixed.
                        mRed = 4; mGreen = 192; mBlue = 227;
                    }
                }

                // The three-argument FromArgb is given red, green and blue in that order.
                Color mColor2 = new Color();
                mColor2 = System.Drawing.Color.FromArgb(mRed, mGreen, mBlue);
                return mColor2;
            }
        }

        /// <summary>
        /// Picks one of 27 fixed colours by iRow % 27, so rows 27 apart share a colour; row 30 gets
        /// case 3, which is 4,192,227. GetColor only calls it with non-negative rows, so the
        /// remainder always matches a case.
        /// </summary>
        private static void GetDefaultColor(int iRow, ref int iRed, ref int iGreen, ref int iBlue)
        {
            switch (iRow % 27)
            {
                case 0:
                    iRed = 132; iGreen = 192; iBlue = 2;
                    break;
                case 1:
                    iRed = 255; iGreen = 171; iBlue = 80;
                    break;
                case 2:
                    iRed = 255; iGreen = 238; iBlue = 90;
                    break;
                case 3:
                    iRed = 4; iGreen = 192; iBlue = 227;
                    break;
                case 4:
                    iRed = 128; iGreen = 128; iBlue = 0;
                    break;
                case 5:
                    iRed = 255; iGreen = 83; iBlue = 0;
                    break;
                case 6:
                    iRed = 0; iGreen = 128; iBlue = 255;
                    break;
                case 7:
                    iRed = 128; iGreen = 128; iBlue = 192;
                    break;
                case 8:
                    iRed = 0; iGreen = 157; iBlue = 0;
                    break;
                case 9:
                    iRed = 168; iGreen = 0; iBlue = 0;
                    break;
                case 10:
                    iRed = 0; iGreen = 128; iBlue = 128;
                    break;
                case 11:
                    iRed = 159; iGreen = 64; iBlue = 255;
                    break;
                case 12:
                    iRed = 144; iGreen = 144; iBlue = 144;
                    break;
                case 13:
                    iRed = 111; iGreen = 255; iBlue = 255;
                    break;
                case 14:
                    iRed = 0; iGreen = 64; iBlue = 128;
                    break;
                case 15:
                    iRed = 255; iGreen = 128; iBlue = 64;
                    break;
                case 16:
                    iRed = 91; iGreen = 91; iBlue = 91;
                    break;
                case 17:
                    iRed = 128; iGreen = 128; iBlue = 255;
                    break;
                case 18:
                    iRed = 255; iGreen = 205; iBlue = 64;
                    break;
                case 19:
                    iRed = 192; iGreen = 192; iBlue = 192;
                    break;
                case 20:
                    iRed = 255; iGreen = 128; iBlue = 192;
                    break;
                case 21:
                    iRed = 128; iGreen = 0; iBlue = 64;
                    break;
                case 22:
                    iRed = 128; iGreen = 0; iBlue = 128;
                    break;
                case 23:
                    iRed = 0; iGreen = 66; iBlue = 0;
                    break;
                case 24:
                    iRed = 255; iGreen = 0; iBlue = 128;
                    break;
                case 25:
                    iRed = 68; iGreen = 68; iBlue = 68;
                    break;
                case 26:
                    iRed = 64; iGreen = 0; iBlue = 128;
                    break;
            }
        }
        #endregion
    }
}
