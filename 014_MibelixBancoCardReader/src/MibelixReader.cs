using System;
using Mibelix.Banco.Chipcard;

namespace Mibelix.Banco.CardReader
{
   /// <summary>
   /// Ein Kartenleser über PC/SC (iCard): Verbindung und die Merkmale, die die Leser-Liste zeigt.
   /// Die Merkmale fragt das CT-BCS-Kommando GET STATUS nach den Funktionseinheiten des Terminals ab
   /// ('40' Display, '50' Tastatur).
   /// </summary>
   public class MibelixReader : IDisposable
   {
      private const uint SCARD_ATTR_ATR_STRING = 0x00090303;
      private const byte FU_DISPLAY = 0x40;
      private const byte FU_KEYPAD = 0x50;

      public ICard iCard = new CardNative();

      /// <summary>
      /// Verbunden ist der Leser, solange er den ATR der Karte liefert.
      /// </summary>
      public bool IsConnected()
      {
         if (iCard == null) return false;
         try
         {
            byte[] atr = iCard.GetAttribute(SCARD_ATTR_ATR_STRING);
            return atr != null && atr.Length > 0;
         }
         catch
         {
            return false;
         }
      }

      public void Disconnect()
      {
         if (IsConnected()) iCard.Disconnect(DISCONNECT.Leave);
      }

      /// <summary>
      /// Trennt die Verbindung und gibt den Leser frei.
      /// </summary>
      public void CloseConnection()
      {
         if (iCard == null) return;
         Disconnect();
         iCard = null;
      }

      public void Dispose()
      {
         CloseConnection();
      }

      /// <summary>
      /// Sichere PIN-Eingabe: der Leser hat eine eigene Tastatur.
      /// </summary>
      public bool HasSPE()
      {
         return HasUnit(FU_KEYPAD);
      }

      /// <summary>
      /// Der Secoder-Standard verlangt Tastatur und Display am Leser.
      /// </summary>
      public bool IsSecoder()
      {
         return HasUnit(FU_KEYPAD) && HasUnit(FU_DISPLAY);
      }

      /// <summary>
      /// chipTAN zeigt die Auftragsdaten auf dem Display des Lesers.
      /// </summary>
      public bool IsChipTAN()
      {
         return HasUnit(FU_DISPLAY);
      }

      /// <summary>
      /// GET STATUS (20 13 00 81): Antwort '81' Länge und die Kennungen der Funktionseinheiten.
      /// </summary>
      private bool HasUnit(byte unit)
      {
         try
         {
            MIBELIXResponse r = iCard.Transmit(new byte[] { 0x20, 0x13, 0x00, 0x81, 0x00 });
            if (r == null || r.SW1 != 0x90 || r.Data == null || r.Data.Length < 2) return false;
            return Array.IndexOf(r.Data, unit, 2) >= 0;
         }
         catch
         {
            return false;
         }
      }
   }
}
