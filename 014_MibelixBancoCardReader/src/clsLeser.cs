/*
 * Holds one reader's settings for a list row; Manuel.Plausi fills one, and Global.WriteIni stores
 * its Reader, Driver, Port and isSecurePIN. Only isStandard and isSecurePIN raise PropertyChanged,
 * on every set, even with an unchanged value; the string auto-properties raise no event when
 * changed.
 */
using System;
using System.ComponentModel;

namespace Mibelix.Banco.CardReader
{
   /// <summary>
   /// Eine Zeile der Kartenleser-Liste; die Liste zeigt Änderungen von Standard und Sichere PIN sofort.
   /// </summary>
   public class clsLeser : INotifyPropertyChanged
   {
      private bool mStandard;
      private bool mSecurePIN;

      public event PropertyChangedEventHandler PropertyChanged;

      public String Reader { get; set; }
      public String Driver { get; set; }
      public String Port { get; set; }
      public String Hersteller { get; set; }
      public String IsSecoder { get; set; }
      public String IsChipTAN { get; set; }

      public bool isStandard
      {
         get { return mStandard; }
         set { mStandard = value; OnPropertyChanged("isStandard"); }
      }

      public bool isSecurePIN
      {
         get { return mSecurePIN; }
         set { mSecurePIN = value; OnPropertyChanged("isSecurePIN"); }
      }

      private void OnPropertyChanged(string sName)
      {
         // Without subscribers the event is null, so nothing is raised.
         if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(sName));
      }
   }
}
