/*
 * Keeps PINs per bank ID in a static in-process list, so a PIN saved in the dialog lasts until the
 * process ends.
 */
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.NetClient
{
  static class SavePin
  {
    static clsBanken mBanken = new clsBanken();

    public static void Save(int BankID, string pin)
    {
      bool bFound = false;
      foreach (clsBankDaten Bank in mBanken)
      {
        if (Bank.BankID == BankID)
        {
          bFound = true;
          break;          
        }
      }

      // An existing entry for the same BankID is left as it is, so its earlier PIN stays.
      if(!bFound)
      {
        clsBankDaten Bank = new clsBankDaten();
        Bank.BankID = BankID;
        Bank.PIN = pin;
        mBanken.Add(Bank);
      }
    }
    public static string GetPin(int BankID)
    {
      foreach (clsBankDaten Bank in mBanken)
      {
        if (Bank.BankID == BankID)
        {
          return Bank.PIN;
        }
      }
      return "";
    }

  }
}
