/*
 * Holds one bank's settings (security mode, medium, file, name, PIN) plus its account collection,
 * which the PIN dialog reads to fill its labels.
 */
using System.Windows.Forms;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.NetClient
{
  #region clsBankDaten
  public class clsBankDaten
  {
    public HbSecModus Modus { get; set; }
    public enum eMedium {Chip, Disk, None }

    private int mBankID = 0;
    private int mAnzAuftr = 0;
    /// <summary>
    /// With None, the PIN dialog shows "HBCI mit PIN/TAN" when the mode is neither EBICS nor
    /// PayPal.
    /// </summary>
    private eMedium mMedium = eMedium.None;
    private string mBankName = "";
    private string mDatei = "";
    private string mPIN = "";
    /// <summary>
    /// Created in the constructor and exposed without a setter, so Konten is never null on a
    /// constructed instance.
    /// </summary>
    private clsKonten mKonten = null;
    public clsBankDaten() 
    {
      mKonten = new clsKonten();      
    }

    public int AnzAuftr
    {
      get { return mAnzAuftr;  }
      set { mAnzAuftr = value; }
    }
    public int BankID
    {
      get { return mBankID; }
      set { mBankID = value; }
    }
    public string BankName
    {
      get { return mBankName; }
      set { mBankName = value; }
    }
    public string Datei
    {
      get { return mDatei; }
      set { mDatei = value;  }
    }
    public eMedium Medium
    {
      get { return mMedium; }
      set { mMedium = value; }
    }
    public string PIN
    {
      get { return mPIN; }
      set { mPIN = value; }
    }

    public clsKonten Konten
    {
      get { return mKonten; }
    }
  }
  #endregion
}
