using System;
using System.IO;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.CardReader
{
   /// <summary>
   /// Gemeinsamer Zustand des Kartenleser-Assistenten, seiner Seiten und der Protokolle. Die
   /// Einrichtung steht für alle Benutzer in der Sektion [CT-StandardReader] von BanCoAll.ini.
   /// </summary>
   public static class Global
   {
      public enum eProtokoll
      {
         ctapi = 0,
         pcsc = 1
      }

      public const string INI_SECTION = "CT-StandardReader";

      public static MibelixCTInstall gfrm;
      public static MibelixReader gAktReader;
      public static eProtokoll gProtokoll = eProtokoll.ctapi;
      public static String[] gReaders;
      public static String gReader = "";
      public static String gDriver = "";
      public static String gTime1 = "";
      public static String gTime2 = "";
      public static bool bFromProtokoll = false;
      public static bool bAuto = false;

      /// <summary>
      /// Ordner der Protokolle, mit Trenner am Ende: CTInst.log bei den allgemeinen Daten, ctapi.log
      /// bei den Benutzerdaten.
      /// </summary>
      public static String gsPathAllUsers = MibelixOption.GetSetting(MibelixOption.mibelixSettings.ALFNETDIR);
      public static String gsPathCurUser = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathAppData);

      /// <summary>
      /// Liest die gespeicherte Einrichtung: Treiber des Standardlesers und die Timeouts.
      /// </summary>
      public static void ReadIni()
      {
         gDriver = MibelixOption.ReadIni(INI_SECTION, "Treiber", true);
         gTime1 = MibelixOption.ReadIni(INI_SECTION, "Timeout1", true);
         gTime2 = MibelixOption.ReadIni(INI_SECTION, "Timeout2", true);
      }

      /// <summary>
      /// Speichert den gewählten Standardleser mit Protokoll und Timeouts.
      /// </summary>
      public static bool WriteIni(clsLeser l)
      {
         bool bOk = MibelixOption.WriteIni(INI_SECTION, "usePCSC", ((int)gProtokoll).ToString(), true)
                 && MibelixOption.WriteIni(INI_SECTION, "Reader", l.Reader, true)
                 && MibelixOption.WriteIni(INI_SECTION, "Treiber", l.Driver, true)
                 && MibelixOption.WriteIni(INI_SECTION, "Port", l.Port, true)
                 && MibelixOption.WriteIni(INI_SECTION, "SecurePIN", l.isSecurePIN ? "1" : "0", true)
                 && MibelixOption.WriteIni(INI_SECTION, "Timeout1", gTime1, true)
                 && MibelixOption.WriteIni(INI_SECTION, "Timeout2", gTime2, true);
         if (bOk) gDriver = l.Driver;
         WriteLog("WriteIni", l.Reader, bOk ? l.Driver : "Fehler beim Speichern");
         return bOk;
      }

      /// <summary>
      /// Prüft den geladenen CT-API-Treiber: ein Terminal muss sich an Port 1 öffnen lassen.
      /// </summary>
      public static bool TestCTAPIReader()
      {
         int rc = Alfctapi.CT_init(1, 1);
         if (rc != 0)
         {
            WriteLog("TestCTAPIReader", "CT_init", rc.ToString());
            return false;
         }
         Alfctapi.CT_close(1);
         return true;
      }

      /// <summary>
      /// Eine Zeile im Einrichtungsprotokoll CTInst.log.
      /// </summary>
      public static void WriteLog(String sFunktion, String sText, String sWert)
      {
         try
         {
            File.AppendAllText(gsPathAllUsers + "CTInst.log", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + "\t" + sFunktion + "\t" + sText + "\t" + sWert + Environment.NewLine);
         }
         catch { }
      }
   }
}
