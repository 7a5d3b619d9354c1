/*
 * Static wrapper around one shared MibelixConvert7.MibelixConvert instance. Each text operation
 * calls its ConvertEbics method with a different numeric selector, passing the text by reference.
 * Two further methods forward database updates unchanged. The password helpers read every third
 * character of a text's first 48 characters. When that matches the given password, the same text
 * is passed on to set the key.
 */
using System;

public static class abCrypt
{
    static MibelixConvert7.MibelixConvert ac = new MibelixConvert7.MibelixConvert();

    public static string Crypt(string Text, bool stdKey)
    {
        return ac.ConvertEbics(36274, ref Text, stdKey);
    }

    public static string Crypt(string Text)
    {
        return Crypt(Text, false);
    }

    public static string DeCrypt(string Text, bool stdKey)
    { try { return ac.ConvertEbics(94172, ref Text, stdKey); } catch (Exception e) { System.Windows.MessageBox.Show(e.ToString(), "Convert.DeCrypt");return ""; } }

    public static string DeCrypt(string Text)
    {
        return DeCrypt(Text, false);
    }

    static string DoCrypt(int X, string Text, bool stdKey)
    {
        return ac.ConvertEbics(X, ref Text, stdKey);
    }

    public static bool ExtractAndSetKey(string Text)
    {
        // The converter's return value is discarded, so this reports true whenever the call does
        // not throw.
        ac.ConvertEbics(718293, ref Text, false);
        return true;
    }

    public static bool PwdExists(string Text)
    {
        // Checks positions 3, 6, ..., 48 (16 in all), so a text shorter than 48 characters makes
        // Substring throw.
        for (int i = 1; i < 50+1; i+=1)
        {
            if (i % 3 == 0)
            {
                if (Text.Substring(i - 1, 1).Trim() != "") { return true; }
            }
        }
        return false;
    }

    public static bool CheckPwdAndSetKey(string Text, string pwd)
    {
        if (ExtractAndCheckPwd(Text, pwd))
        {
            return ExtractAndSetKey(Text);
        }
        else return false;
    }

    public static bool ExtractAndCheckPwd(string Text, string pwd)
    {
        if (ExtractPwd(Text) == pwd)
        {
            return true;
        }
        else return false;
    }

    public static string ExtractPwd(string Text)
    {
        string pwd = "";
        // Concatenates the characters at indices 2, 5, ..., 47 and trims the result, so padding
        // spaces in those slots do not count toward the password.
        for (int i = 1; i < 50 + 1; i += 1) { if (i % 3 == 0) pwd += Text.Substring(i - 1, 1); }
        return pwd.Trim();
    }

    public static string HexToString(string sIn)
    {
        return ac.ConvertEbics(17, ref sIn, false);
    }

    public static bool SaveSaldo(int KontoID, string DbPath, string Saldo, string SaldoDatum)
    {
        return ac.SaveSaldo(KontoID, ref DbPath, ref Saldo, ref SaldoDatum);
    }

    public static bool SetAuftragStatus(int ID, string DbPath, int status, string ErrText)
    {
        return ac.SetAuftragStatus(ID, ref DbPath, status, ref ErrText);
    }
}
