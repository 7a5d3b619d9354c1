/*
 * Formats display strings from bank data: an eight-character date whose parts are read as yyyyMMdd
 * becomes dd.MM.yy, and an amount with a comma decimal separator gets dots between its integer
 * digit groups.
 */
using System;

public static class Conv
{
    public static string Hbci2DateStringShort(string HbciDatum)
    {
        try
        {
            if (HbciDatum.Length == 8)
            {
                // Only the length is checked, so "12345678" becomes "78.56.34"; any other length,
                // or an exception, gives an empty string.
                return HbciDatum.Substring(6, 2) + "." + HbciDatum.Substring(4, 2) + "." + HbciDatum.Substring(2, 2);
            }
            else
            {
                return "";
            }
        }
        catch
        {
            return "";
        }
    }

    public static string FormatBetrag(string Betrag)
    {
        string mBetrag = "";
        string mstrVZ = "";
        string mstrNK = "";
        string mStrVK = "";
        if (Betrag.StartsWith("-"))
        {
            mstrVZ = "-";
            mBetrag = Betrag.Substring(1);
        }
        else
        {
            mBetrag = Betrag;
        }
        // Only the last comma counts as the decimal separator; the fraction keeps its comma.
        int pos = mBetrag.LastIndexOf(',');
        if (pos == -1)
        {
            mStrVK = mBetrag;
        }
        else
        {
            mStrVK = mBetrag.Substring(0, pos);
            mstrNK = mBetrag.Substring(pos);
        }
        // At most two dots are inserted: "-1234567,89" becomes "-1.234.567,89", while ten digits
        // "1234567890" become "1234.567.890".
        if (mStrVK.Length > 6)
        {
            mStrVK = mStrVK.Insert(mStrVK.Length - 6, ".");
        }

        if (mStrVK.Length > 3)
        {
            mStrVK = mStrVK.Insert(mStrVK.Length - 3, ".");
        }

        return mstrVZ + mStrVK + mstrNK;
    }
}
