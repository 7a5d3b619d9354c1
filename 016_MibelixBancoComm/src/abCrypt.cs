using System;


public static class abCrypt
{
  private static MibelixConvert7.MibelixConvert ac = new MibelixConvert7.MibelixConvert();

  /// <summary>
  /// DoCrypt Text
  /// </summary>
  /// <param name="Text">Text to Crypt</param>
  public static string Crypt(string Text, bool stdKey)
  {
    return DoCrypt(36274, Text, stdKey);
  }

  /// <summary>
  /// DoCrypt Text (default key)
  /// </summary>
  public static string Crypt(string Text)
  {
    return Crypt(Text, false);
  }

  /// <summary>
  /// DeCrypt Text
  /// </summary>
  /// <param name="Text">Text to DeCrypt</param>
  public static string DeCrypt(string Text, bool stdKey)
  {
    return DoCrypt(94172, Text, stdKey);
  }

  /// <summary>
  /// DeCrypt Text (default key)
  /// </summary>
  /// <param name="Text">Text to DeCrypt</param>
  public static string DeCrypt(string Text)
  {
    return DeCrypt(Text, false);
  }

  /// <summary>
  /// Do Crypt and DeCrypt Text
  /// </summary>
  private static string DoCrypt(int X, string Text, bool stdKey)
  {
    return ac.ConvertEbics(X, ref Text, stdKey);
  }

  /// <summary>
  /// Übergibt den Text zum Setzen des Schlüssels.
  /// </summary>
  public static bool ExtractAndSetKey(string Text)
  {
    ac.ConvertEbics(718293, ref Text, false);
    return true;
  }

  /// <summary>
  /// Gibt es Passwort?? JEDES dritte Zeichen aus 1-51 gefüllt??
  /// </summary>
  public static bool PwdExists(string Text)
  {
    for (int i = 1; i < 51; i++)
    {
      if (i % 3 == 0)
      {
        if (Text.Substring(i - 1, 1).Trim() != "")
        {
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Überprüfung, ob Text nach der neuen Methode mit Passwort konvertiert wurde!
  /// Passwort als Base64Encoded mit JEDEM dritten Zeichen...
  /// </summary>
  public static bool CheckPwdAndSetKey(string Text, string pwd)
  {
    if (ExtractAndCheckPwd(Text, pwd))
    {
      return ExtractAndSetKey(Text);
    }
    else
      return false;
  }

  public static bool ExtractAndCheckPwd(string Text, string pwd)
  {
    if (ExtractPwd(Text) == pwd)
    {
      return true;
    }
    else
      return false;
  }

  /// <summary>
  /// Hole Pwd von der umgewandelten Zeichenkette (@ SpezPIN Feld)
  /// Passwort als Base64Encoded mit JEDEM dritten Zeichen...
  /// </summary>
  public static string ExtractPwd(string Text)
  {
    string s = "";
    for (int i = 1; i < 51; i++)
    {
      if (i % 3 == 0)
        s += Text.Substring(i - 1, 1);
    }
    return s.Trim();
  }

  public static string HexToString(string sIn)
  {
    return ac.ConvertEbics(17, ref sIn, false);
  }

  /// <summary>
  /// Save Saldo of an Account
  /// </summary>
  /// <param name="DbPath">Name of Database</param>
  /// <param name="Saldo">Saldo</param>
  /// <param name="SaldoDatum">Saldo-Datum</param>
  public static bool SaveSaldo(int KontoID, string DbPath, string Saldo, string SaldoDatum)
  {
    return ac.SaveSaldo(KontoID, ref DbPath, ref Saldo, ref SaldoDatum);
  }

  /// <summary>
  /// Set Status and Error Text of a specific Auftrag
  /// </summary>
  /// <param name="ID"></param>
  /// <param name="DbPath"></param>
  /// <param name="status"></param>
  /// <param name="ErrText"></param>
  public static bool SetAuftragStatus(int ID, string DbPath, int status, string ErrText)
  {
    return ac.SetAuftragStatus(ID, ref DbPath, status, ref ErrText);
  }
}
