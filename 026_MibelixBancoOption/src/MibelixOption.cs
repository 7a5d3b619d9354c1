using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Interop;

namespace Mibelix.Banco.Option
{
    static public partial class MibelixOption
    {
        #region Members

        /// <summary>
        /// These values are cast by number to MibelixMessageBox7.mibelixEnFunctions in IsAllowed.
        /// Renumbering an entry here makes the component check a different function.
        /// </summary>
        public enum mibelixFunctions
        {
            mibelixFunDoRefresh = 0,   // als Flag benutzt
            mibelixFunEPay = 1,   // E.Pay am Schnellstart-Button zeigen (auch aus Zwischenablage übernehmen)
            mibelixFunExportAll = 2,   // erweiterter Export/Import
            mibelixFunKatEdit = 3,   // Kategorien bearbeiten
            mibelixFunKontenFull = 4,   // auch Kontendefinition
            mibelixFunKontenOffl = 5,   // Konten offline anlegen und verwalten
            mibelixFunOnlTermin = 6,   // Termin-Überweisungen zeigen
            mibelixFunPrintAll = 7,   // Druckfunktion auf allen Formularen ermöglichen
            mibelixFunUmsShowFull = 8,   // die Umsatz-Anzeige, wie im Profi, zeigen
            mibelixFunUmsLayout = 9,   // Layout-Definition für Umsatz-Anzeige möglich
            mibelixFunDBPath = 10,  // DB-Datei Anzeige, und Zuordnung möglich
            mibelixFunEmpfSuche = 11,  // Findet Empfänger-Funktion
            mibelixFunKontenEasy = 12,  // auch Konten einrichten

            mibelixFunKontoauszug = 101, // elektr. Kontoauszüge zugänglich
            mibelixFunAuswertung = 102, // Auswertung zeigen
            mibelixFunDepotShow = 103, // Depotbestand anzeigen
            mibelixFunLayout = 104, // Layout anpassen
            mibelixFunOnlKDM = 105, // Onlinefunktion Kundenmeldung an Ihr Institut
            mibelixFunOnlAusland = 106, // Onlinefunktion Auslansüberweisungen
            mibelixFunUserFull = 107, // mehr als einen User anlegen
            mibelixFunUmsEdit = 108, // Umsätze splitten und editieren
            mibelixFunBannerClose = 109, // Banner zeigen (ausblendbar)
            mibelixFunGeldcard = 110, // Geldkarte auslesen und laden
            mibelixFunPlanung = 111, // erwartete Lastschriften
            mibelixFunLastCheck = 112,
            mibelixFunExpSpezial = 113, // erweiterter Export/Import
            mibelixFunZahlPlatzhalter = 114, // Platzhalter im Verwendungszweck
            mibelixFunLastTermin = 115, // Termin-Lastschriften
            mibelixFunZahlVorlagen = 116, // Vorlagen für Zahlungen (Überweisungen, Lastschriften)
            mibelixFunAutoAbruf = 117, // Vollautomatischer Abruf zu gewünschter Zeit
            mibelixFunTicker = 118, // News und Tipps von BanCo erlauben
            mibelixFunRegelEdit = 119, // Regeln anlegen oder bearbeiten
            mibelixFunTerminManuel = 120, // manuelle Termin-Aufträge anlegen
            mibelixFunUmsVorschau = 121, // bei Vorschau auch den II. und III. Verwendungszweck einblenden
            mibelixFunPlanEingang = 226, // Abgleich/Erinnerung geplante Zahlungs-Eingänge
            mibelixFunZahlOffSplit = 228, // Offline-Zahlung direkt bei der Eingabe splitten möglich
            mibelixFunPicIt = 229, // PicIt - App-Funktion
            mibelixFunZahlEchtzeit = 232, // Echtzeit-Zahlung erlauben

            mibelixFunBaufi = 201, // Baufinanzierungsrechner
            mibelixFunDepotFull = 202, // erweiterte Depot-Verwaltung
            mibelixFunSammel = 203, // Sammelaufträge
            mibelixFunExpAutoADO = 204, // Automatisierter ADO-Export
            mibelixFunExpAZV = 205, // Kostenstellen-Export für AZV erlauben
            mibelixFunShowMT942 = 206, // Echtzeit-MT942 und EBICS-SHP Erlauben
            mibelixFunUSBVersion = 207, // USB-Version, kein Admin-Modus
            mibelixFunBudget = 208, // Budget-Planer
            mibelixFunExpAuswCSV = 209, // Export von Auswertungen im CSV-Format
            mibelixFunArchiv = 210, // Beleg-Archivierung
            mibelixFunBudgetHN = 211,
            mibelixFunKontoMedien = 212, // Sicherheitsmedien verwalten (auch mehrere)
            mibelixFunDTAAssistent = 213, // DTA-Assistent (und auch Laden von offline.txt)
            mibelixFunTagesgeld = 214, // Tagesgeld-Rechner
            mibelixFunFarben = 215, // beliebige Farben erlauben
            mibelixFunEmpfSkonto = 216, // Kunden-Skonto erlauben
            mibelixFunLastschrift = 217, // Lastschriften
            mibelixFunExpTANListe = 218, // TAN-Liste importieren und exportieren
            mibelixFunUmsDateiZuor = 219, // Datei zu einem Umsatz-Transaktion zuordnen können
            mibelixFunExpQIF_OFX = 220, // Export und Import im QIF- oder OFX-Format
            mibelixFunFestgeld = 221, // Festgeld-Vergleich
            mibelixFunKontenPayPal = 222, // PayPal-Konten anlegen und abrufen
            mibelixFunFreistell = 223, // Freistellaufträge verwalten
            mibelixFunLBSBauspar = 224, // LBS-Konten abrufen
            mibelixFunSSC_DKB = 225, // DKB-Kreditkartenkonto abrufen
            mibelixFunPlanZahl = 227, // Zahlungen planen/vormerken

            mibelixFunRechte = 301, // Rechteverwaltung
            mibelixFunSammelZahl = 302, // angelegte wiederkehrende Zahlungen als Sammellastschrift/Gutschriften einreichen
            mibelixFunActiveX = 303,
            mibelixFunRechnungen = 304, // Rechnungen erfassen
            mibelixFunSammelRueck = 305, // Rücklastschriften bei Sammelaufträgen verwalten
            mibelixFunSammelSuche = 306, // Sammelaufträge suchen
            mibelixFunGlaeubigerID = 307, // mehrere Gläubigeridentifikationen verwalten
            mibelixFunMedienSave = 308, // Add-Ins zur Mediendatenspeicherung nutzen (z.B. Verschlüsselung, Verteilung, Backup)
            mibelixFunUmsDruckAbsteigend = 309, // Umsätze in umgekehrter Reihenfolge drucken
            mibelixFunKostenstellen = 310, // Sammelüberweisungen mit Kostenstellenangabe nach www.azv-bayern.de
            mibelixFunExportDatev = 311,
            mibelixFunExportCamt = 312, // Export TXT im CAMT-XML-Format
            mibelixFunZahlRechnungen = 313, // Rechnungen beim Zahlung-Erfassen verwenden

            mibelixFunOnline = 1001, // Online-Funktionen immer erlauben
            mibelixFunEBICS = 400, // EBICS-Funktionen (MT940.Echtzeit-HBCI)

            // neue Funktionen, die von den Aufrufern geprüft werden
            IMPORT_XML_RESULT = 314, // XML-Zahlungsimport mit Dateiliste und Kopieren/Löschen/Durchreichen
            IMPORT_XML_MULTI = 315, // mehrere XML-Dateien auf einmal importieren
            Jahresabschluss = 316, // Offene Posten/Jahresabschluss beim Import

            // Namen der Aufrufer für vorhandene Funktionen
            BudgetAllowed = mibelixFunBudget,
            FctProFeature07 = mibelixFunExportAll,
            GETUSERINFO = mibelixFunUserFull,
            Lastschriften = mibelixFunLastschrift,
            LeseFarben = mibelixFunFarben,
            Mehrere_GläubigerIDs = mibelixFunGlaeubigerID,
            SepaGIDMutli = mibelixFunGlaeubigerID,
            kMultiglaeubiger = mibelixFunGlaeubigerID,
            Rechnungen = mibelixFunRechnungen,
            flnAddUserLimited = mibelixFunRechte,
            gcFunEPay = mibelixFunEPay,
            gcFunEchtzeit = mibelixFunZahlEchtzeit,
            gcFunPicIt = mibelixFunPicIt,
        }

        /// <summary>
        /// These values are cast by number to MibelixMessageBox7.mibelixEnFlags in SetFlag and are
        /// also handed to the message dialog. Keep the numbers aligned with the component.
        /// </summary>
        public enum mibelixFlags
        {
            mibelixFlgNone = 0,
            mibelixFlgDruckBeleg = 1,
            mibelixFlgDruckSdoUmsDetails = 2,
            mibelixFlgOffAuftrFragen = 3,
            mibelixFlgSendIfOnline = 4,
            mibelixFlgUmsNeuShow = 5,
            mibelixFlgUmsNeuRead = 6,   // neue Umsätze abrufen bei Start
            mibelixFlgUmsNeuIfExist = 7,   // nur wenn ältere schon da
            mibelixFlgShowBannerClose = 8,   // Banner ist ausblendbar
            mibelixFlgShowAuftragNeu = 9,   // bei Standard-Funktion nachfragen (für Sitzungsdauer)
            mibelixFlgAuszgKundenInfos = 12,  // im Druckauszug Kundendaten und Kontoinfo anzeigen
            mibelixFlgSaldoAbrufDatum = 13,  // Saldo beim Abruf nach Datum wählen
            mibelixFlgDruckBetrFarbig = 14,  // Beträge einfärben
            mibelixFlgDruckUmsKatFull = 15,  // bei Auszug alle Kategorien anzeigen
            mibelixFlgCheckCardInserted = 16,  // jeweils abfragen, ob Zugangsmedium vorhanden?
            mibelixFlgAuszugInDB = 17,  // Kontoauszüge (D)PDF/TXT in DB aufnehmen
            mibelixFlgBelegSammelDetails = 18,  // detaillierter Druck zu Sammelumsätzen (sonst Standard=Summensatz)
            mibelixFlgDruckBelegLast = 19,  // Datum fälliger bei Lastschrift statt Buchungstag
            mibelixFlgAuszgAbrufEKP = 20,  // kwt. MT940 Abruf durchführen
            mibelixFlgAuszgUseSubDir = 21,  // MT940-Bankmeldedaten im Unterverzeichnis ab BLZ speichern
            mibelixFlgDruckBelegMax = 22,  // größeres Layout: links Barcodes, rechts Bankdaten
            mibelixFlgAuswShowNulls = 30,  // Anz. Null-Einträge
            mibelixFlgAuswVwzDetails = 31,  // Details (2. bis 14. Vwz.)
            mibelixFlgAuswBuchDetailNotiz = 32,  // Notizen in Details zeigen
            mibelixFlgUmsShowOffen = 40,  // Offline-Umsätze in Anzeige zeigen
            mibelixFlgUmsNeueOben = 41,  // neue Umsätze oben anzeigen
            mibelixFlgUmsMehrzeilig = 42,  // Umsatz-Anzeige mehrzeilig
            mibelixFlgUmsAutoResize = 43,  // Spalten der Umsatz-Anzeige automatisch einpassen
            mibelixFlgUmsReadManual = 44,  // manuelles read (in MT940)
            mibelixFlgUmsShowMT942 = 45,  // MT942 empfangen, d.h. offene SHBs auch anzeigen
            mibelixFlgUmsCheckLas = 46,  // bei Lastschriften prüfen, ob eine offline erfasste dazu gehört
            mibelixFlgUmsShowVorIfExist = 47,  // Vorgemerkte auch zeigen, wenn schon Umsätze für das Konto da sind
            mibelixFlgUmsShowDetails = 48,  // immer detaillierte Zeilen zeigen
            mibelixFlgUmsVwzJoin = 49,  // bei überlangem Vwz Blanks zwischen verbinden
            mibelixFlgUmsZahlVWZHinzu = 50,
            mibelixFlgUmsZahlBetragAb = 51,
            mibelixFlgUmsDruckSaldo = 52,  // beim Abruf Betrag fett und mit unausgeziffertem Saldo drucken (statt ausgeziffertem Saldo)
            mibelixFlgUmsTooltip = 53,  // Details als Tooltip darstellen
            mibelixFlgUmsBelegRelativ = 54,  // Belegspeicherung mit relativem Pfad (wenn Pfad gleich 1.Ebene)
            mibelixFlgUmsPayPalShowAll = 55,  // alle alten Umsätze vom PayPal-Konto anzeigen
            mibelixFlgUmsRegelAssAuto = 56,  // beim Auto-Abruf nach Regel von Empfänger suchen und zuordnen
            mibelixFlgUmsVorKalenderMonat = 57,  // Vormerker-Zeitraum am Kalenderanfang bzw. -Ende
            mibelixFlgUmsRegelAnwenden = 58,  // Regelassistenten beim Umsatzzuordnen aufrufen
            mibelixFlgUmsDruckAbsteigend = 59,  // Umsätze in umgekehrter Reihenfolge drucken
            mibelixFlgUmsDruckEndToEndId = 60,  // Id eines Sammelumsatz drucken
            mibelixFlgAnzBanner = 71,  // Kopfbanner unten anzeigen
            mibelixFlgAnzTreeHot = 72,  // Kategorie-Baum nur mit Maus aktivieren
            mibelixFlgAnzToolbarText = 73,  // Button auf Toolbar mit Text
            mibelixFlgAnzTickerFilme = 74,  // Auf Ticker-Seite laufende Schrift
            mibelixFlgAnzTreeCollapse = 75,  // Baum mit Mausstop zuklappen?
            mibelixFlgAnzTreeAll = 76,  // Wurzelelemente oben sichtbar machen
            mibelixFlgAnzOptExpert = 77,  // Optionen-Expertenmodus
            mibelixFlgAutoClose = 80,  // Auto-Close bei Inaktivität
            mibelixFlgAutoDisconnect = 81,  // Auto-Close mit Verbindungstrennung
            mibelixFlgShowInsertMedium = 82,  // Anzeige Hinweis, dass eine Datei angehängt werden kann
            mibelixFlgSaldoCheck = 83,  // Saldo prüfen bei Zahlung
            mibelixFlgShowTan = 84,  // bei manuellen TAN-Verfahren die Prüfziffer direkt auch zeigen, ansonsten optional
            mibelixFlgUsePinPad = 85,  // bei HBCI die Möglichkeit der PIN-Eingabe direkt im PinPad zulassen
            mibelixFlgSendAutoSdo = 86,  // Auto-Abruf auch Salden vorbereiten
            mibelixFlgSendAutoUms = 87,  // Auto-Abruf auch Umsätze vorbereiten
            mibelixFlgSendAskReq = 88,  // per Request nachfragen, ob das Kontomedium noch verbunden sein soll
            mibelixFlgShowKIM = 89,  // KIM-Mitteilungen zeigen
            mibelixFlgOnlUseSoftPad = 90,  // Virtuelle Tastatur nutzen
            mibelixFlgOnlWarnCapsLock = 91,  // CapsLock prüfen
            mibelixFlgParserLog = 92,  // Bei der Analyse ein LogFile schreiben
            mibelixFlgOnlPinPadShift = 93,  // virt. Tastatur mit Kleinbuchstaben starten
            mibelixFlgOnlPinPadNumbers = 94,  // virt. Tastatur nur mit Zahlen
            mibelixFlgOnlAbrufSofortSnd = 95,  // Bei Abruf einen direkten Versand anstoßen
            mibelixFlgOnlOpticTANUseOld = 96,  // Test alte optischer TAN-Man.-Erkennung
            mibelixFlgOnlShowConnWin = 97,  // ConnectionsWindow
            mibelixFlgOnlNetLog = 98,  // Netzwerk-LogFile
            mibelixFlgOnlAbrufAlleKonten = 99,  // immer alle Konten abrufen
            mibelixFlgOnlShowMultiMedien = 100, // Umschalter auf anderes HBCI-Medium zeigen
            mibelixFlgOnlAbrufMaxTage = 101, // Anzahl Tage, bzw. Datum von bis oder letzte ... Tage
            mibelixFlgReminderInTray = 125, // Erinnerungsfunktion in der Kontrolleiste aktiviert
            mibelixFlgBudgetUmsWarnung = 160, // Warnung bei >/< angegebener Anzahl selektierter Umsätze
            mibelixFlgBudgetSummeJahr = 161, // Budget-Wert ist Jahreswert >/< (statt Monatswert)
            mibelixFlgSammelAssistent = 180, // Sammelaufträge mit Assistent erfassen
            mibelixFlgSammelEinzelbuchung = 181, // Sammelauftrag auf Kontoauszug bei Einzelzahlung stattfinden lassen
            mibelixFlgSammelWiederkFaellig = 182, // wiederkehren Sammelüberweisungen fällig stellen
            mibelixFlgSammelCheckDoppel = 183, // Check auf doppelte Einträge
            mibelixFlgAutoAbrufShow = 200, // AA: zeigen (kwt. an)
            mibelixFlgAutoAbrufFirstShown = 201, // AA: das erste Mal wurde angezeigt
            mibelixFlgAutoAbrufAskSend = 202, // AA: nachfragen, ob versenden, falls dazu angehalten
            mibelixFlgEbicsMT940Save = 220, // zusätzlich im Dateiformat speichern
            mibelixFlgEbicsMT940Replace = 221, // gelesene Datei wird gelöscht bzw. verschoben
            mibelixFlgEbicsTrace = 222,
            mibelixFlgEbicsVmk = 223, // VMK Abfrage und Speicherung
            mibelixFlgEbicsAbrufZugang = 224, // der Frisch-Abruf holt nur den Zugangsumsatz
            mibelixFlgEbicsUmlauteErsetzen = 225, // wenn Umlaute ersetzt werden sollen
            mibelixFlgSSCShowBrowser = 240, // bei Bank-Login das Browser-Fenster anzeigen
            mibelixFlgSSCExtendedLog = 241, // erweitere Log-Datei schreiben
            mibelixFlgSSCSingleStep = 242, // Schritt für Schritt vorgehen
            mibelixFlgZahlAutoComplete = 320, // Empfänger-Eingabe automatisch ergänzen bei gefundenem Treffer
            mibelixFlgZahlSaveEmpf = 321, // Empfänger mit Zahlung zusammen speichern
            mibelixFlgZahlEmpfBetrag = 322, // bei der Suche auch den aktuellen Betrag mit beachten
            mibelixFlgZahlShowCtrlWin = 323, // nach Zahlung die Überwachung/Kontrolle zeigen
            mibelixFlgZahlUseDefaultKonto = 324, // Standard-Auftragskonto bzw. AnzeigeKonto nehmen wenn möglich
            mibelixFlgZahlHinwListeGross = 325, // Hinweise im Zahlung-Erfassen in großer Liste zeigen
            mibelixFlgZahlCheckKonto = 326, // vor der Zieleingabe/Auswahl das Abbuchungskonto prüfen
            mibelixFlgZahlNeuStop = 327, // Cursor nach dem Verarbeiten in der Zeile stoppen
            mibelixFlgZahlAutoEPay = 328, // E.Pay-Zahlungen automatisch verarbeiten
            mibelixFlgZahlSaveAllEmpfZahl = 329, // Empfänger und Zahlungs-Profil bzw. Vorlage einzeln mit zusätzlicher Nachfrage speichern
            mibelixFlgZahlFocusHighlight = 330, // den Focus besonders einfärben
            mibelixFlgZahlShowOfflineWin = 331, // offline-Status bei aktivem Abruffenster zeigen
            mibelixFlgZahlSkontoInVwz = 332, // Skonto in den Verwendungszweck vorschlagen
            mibelixFlgZahlShowNurEmpf = 333, // bei Profilliste Empfänger statt Profil anzeigen
            mibelixFlgZahlBigFont = 334, // große Schriften in der Eingabemaske
            mibelixFlgZahlFavRechts = 335, // Favoriten im Zahlung-Erfassen rechts einblenden
            mibelixFlgZahlShowSendCtlWin = 337, // Versandstatus immer kontinuierlich ein/ausblenden
            mibelixFlgZahlEmpfVwz = 338, // Empfängersuche findet immer auch Verwendungszweck (wenn vorhanden)
            mibelixFlgExAutoADO = 401, // automatischer ADO-Export aktiv
            mibelixFlgExAutoPrgEnd = 402, // automatischer ADO-Export bei Programmende
            mibelixFlgExMT940Warnung = 403, // Warnung bei Export in vorhandene MT940-Datei
            mibelixFlgImVariant = 410, // Import via Printer
            mibelixFlgImFormat = 411, // Formular für Import aufrufen
            mibelixFlgImKonto = 412, // im Rechner-Profil (oder im Menüpunkt) das Verwendungskonto Abbuchung (bzw. Anzeigekonto) nehmen,
            mibelixFlgImXMLPassThrough = 413, // XML mit gleichem Verwendungszweck zusammenfassen
            mibelixFlgImXMLDeleteAfterImport = 414, // XML-Datei nach Übergabe im Datei-System löschen
            mibelixFlgImXMLCopyAfterImport = 415, // Kopie der XML-Datei im Datei-System speichern (mibelixSetImXMLCopyPath)
            mibelixFlgImXMLOneSammel = 416, // Alle XML-Einzelzahlungen in einen Sammelauftrag zusammenfassen
            mibelixFlgImZahlSammel = 417, // Zahlung importieren und zu wiederkehrendem Sammelauftrag übergeben
            mibelixFlgImZahlEinzel = 418, // Zahlung importieren und zu unabhängiger Zahlung übergeben
            mibelixFlgImZahlSent = 419, // Importierte Zahlung schon als abgesendet markieren
            mibelixFlgImZahlMultiPay = 420, // Zahlung mit MultiPay zur Eingabe übergeben

            mibelixFlgImZahlSaveEmpf = 421, // Empfängerdaten aus importierter Zahlung für Neuanlage nutzen
            mibelixFlgImSaveProfile = 422, // QIF Zahlungen zusätzlich in Mediendatei abspeichern
            mibelixFlgImConvUmlaute = 423, // QIF Umlaut umwandeln in ae, oe, ue, Ae, Oe, Ue, ss
            mibelixFlgBackupAuto = 501, // bei Start voll automatisches Backup
            mibelixFlgLoginAuto = 503, // beim Programmbegin einloggen ohne Login.Dialog
            mibelixFlgUSBVersion = 510, // USB-Version, reine Benutzersicht; ohne Admin-Möglichkeiten
            mibelixFlgUSBShowStart = 511, // USB-Version, beim Programm-Start die USB.ini-Anzeigen zeigen
            mibelixFlgBackupWarn = 530, // Backup halten Warnung, falls länger nicht gemacht Wurde
            mibelixFlgBackupZip = 531, // Backup mit ZIP komprimieren
            mibelixFlgBackupUnzipDel = 532, // Backup immer nach dem Entpacken wieder löschen
            mibelixFlgBackupAutoAsk = 533, // Backup vor automatischem Abruf fragen
            mibelixFlgPlanStartShow = 601, // beim Laden die geplanten Zahlungen zeigen
            mibelixFlgPlanAbrufShow = 605, // nach dem Abruf anzeigen (entweder neue oder fällige Zahlungen)
            mibelixFlgMenuAutoShow = 630, // Menüband immer anzeigen
            mibelixFlgMenuMinimized = 631, // Menüband bei Programmstart schmal anzeigen

            // neue Flags, die von den Aufrufern gelesen und gesetzt werden
            AUFTRAEGE_GET_BTCHBOOKG = 184, // Sammelaufträge mit BtchBookg=true (Sammelbuchung) erzeugen
            gcOptEmpfNeuSkonto = 340, // Betrag (Skonto) beim Empfänger speichern
            gcOptEmpfNeuPassMatch = 341, // gespeicherten Empfänger auch bei passendem Treffer aktualisieren
            gcOptZahlungNeuVwz = 342, // Verwendungszweck beim Empfänger speichern
            gcOptSenden3TanInfo = 343, // vor dem Senden (ohne PushTAN) das Bestätigungsfenster zeigen
            ImportOptionGutLas = 424, // Import als Überweisungen (sonst Lastschriften)
            ImportOptionCheckEMPF = 425, // beim Import Empfänger prüfen
            Ribbon_AutoAdd = 632, // häufig genutzte Funktionen als Favoriten anbieten

            // Namen der Aufrufer für vorhandene Flags
            Automat_Saving = mibelixFlgZahlSaveEmpf,
            Automat_Save_Succ = mibelixFlgZahlSaveEmpf,
            Automat_Save_Fail = mibelixFlgZahlSaveEmpf,
            gcOptEmpfNeuNoDlg = mibelixFlgZahlSaveEmpf,
            gcOptAutoComplete = mibelixFlgZahlAutoComplete,
            gcOptAutoEPay = mibelixFlgZahlAutoEPay,
            gcOptOffNeuPopIt = mibelixFlgZahlShowOfflineWin,
            gcOptZahlungNeuPopIt = mibelixFlgZahlShowCtrlWin,
            gcOptZahlungNeuSkontoVw = mibelixFlgZahlSkontoInVwz,
            DebugBrowserShow = mibelixFlgSSCShowBrowser,
            DebugBrowserSingleStep = mibelixFlgSSCSingleStep,
            FAV_NichtAnzeigen = Ribbon_AutoAdd,
            ci_Favs_Hinweis = Ribbon_AutoAdd,
            Menu_Minimize = mibelixFlgMenuMinimized,
            ci_MinimizedRibbon = mibelixFlgMenuMinimized,
            ci_GetKtoAlle = mibelixFlgOnlAbrufAlleKonten,
            GimmeMyDamnMoney = mibelixFlgSaldoCheck,
            LS_fuer_dieses_Konto_markieren = mibelixFlgUmsCheckLas,
            LogRechner = mibelixFlgParserLog,
            ImportKeepXML = mibelixFlgImXMLDeleteAfterImport,
            ImportSammelToOne = mibelixFlgImXMLOneSammel,
            ImportXMLCopy = mibelixFlgImXMLCopyAfterImport,
            ImportXMLDurch = mibelixFlgImXMLPassThrough,
            ImportOptionProfil = mibelixFlgImSaveProfile,
            ImportOptionSammel = mibelixFlgImZahlSammel,
            ImportOptionMultiPay = mibelixFlgImZahlMultiPay,
            ImportOptionSofort = mibelixFlgImZahlSent,
            MIBELIX_ZIP_BACKUP = mibelixFlgBackupZip,
            MIBELIX_BACKUP_REMOVE_OLD = mibelixFlgBackupUnzipDel,
            Notizen = mibelixFlgAuswBuchDetailNotiz,
            ShowKommentar = mibelixFlgAuswBuchDetailNotiz,
            gf_AuswertungsGridLangerVZW = mibelixFlgAuswVwzDetails,
        }

        /// <summary>
        /// This enum is used only to choose the edition text in VersionText. Its numbers are never
        /// passed to the component in this class.
        /// </summary>
        private enum mibelixCommRegVer
        {
            RegBasis = 10,
            RegEasy = 15,
            RegSpezial = 20,
            RegProfi = 30,
            RegBusiness = 35,
        }

        /// <summary>
        /// These values are cast by number to MibelixMessageBox7.mibelixEnRights in HasRight. The
        /// values 7, 8 and 99 go beyond the list in the HasRight summary.
        /// </summary>
        public enum mibelixRights
        {
            mibelixRigNone = 0,
            mibelixRigSicht = 1,
            mibelixRigBuch = 2,
            mibelixRigUms = 3,
            mibelixRigSend = 4,
            mibelixRigKonten = 5,
            mibelixRigAdmin = 6,
            mibelixRigSaldo = 7,
            mibelixRigAbruf = 8,
            mibelixRigDBAdmin = 99,

            // Namen der Aufrufer für vorhandene Rechte
            Lesen = mibelixRigSicht,
            Write = mibelixRigBuch,
            Right23 = mibelixRigSaldo,
            RightsPHashSummen = mibelixRigUms
        }

        /// <summary>
        /// These values are cast by number to MibelixMessageBox7.mibelixEnSettings in GetSetting,
        /// GetLong and SetSetting. A changed number reads or writes a different stored setting.
        /// </summary>
        public enum mibelixSettings
        {
            mibelixSetPathRoot = 1,
            mibelixSetPathSkin = 2,
            mibelixSetPathFixData = 3,
            mibelixSetPathAppData = 4,
            mibelixSetPathAllUser = 5,
            mibelixSetPathLayout = 6,
            mibelixSetPathLogfile = 7,
            mibelixSetPathUserData = 8,

            mibelixSetBackColor = 10,   // Parameter-Farben
            mibelixSetBackColorHb = 11,   // Parameter-Farben
            mibelixSetBackColorControls = 12,   // Parameter-Farben
            mibelixSetBackColorTree = 13,   // Parameter-Farben
            mibelixSetBackColorVerlauf1 = 14,   // Parameter-Farben
            mibelixSetBackColorVerlauf2 = 15,   // Parameter-Farben
            mibelixSetBackColorGrafik = 16,   // Parameter-Farben
            mibelixSetForeColor = 20,   // Schriftfarbe Parameter
            mibelixSetForeColorHb = 21,   // Schriftfarbe Parameter Haupt-Button
            mibelixSetForeColorGrafik = 22,   // Parameter-Schriftfarben (Grafik)
            mibelixSetForeColorHighlight = 23,   // Parameter-Schriftfarben (Highlight)
            mibelixSetGridColorTitel = 40,   // Parameterfarben
            mibelixSetGridColorText = 41,   // Parameterfarben
            mibelixSetGridColorBack1 = 42,   // Parameterfarben
            mibelixSetGridColorBack2 = 43,   // Parameterfarben
            mibelixSetGridColorSelBack1 = 44,   // Parameterfarben
            mibelixSetGridColorSelBack2 = 45,   // Parameterfarben
            mibelixSetGridColorSelText = 46,   // Parameterfarben
            mibelixSetGridLines = 47,   // Parameterfarben
            mibelixSetGridFontSize = 48,   // Parameter-Tabellen-Schriftgröße
            mibelixSetGridColorLasWarn = 49,   // Parameter-Tabellen-Farbe Last-Check
            mibelixSetIniDatei = 60,   // hier können beide hinterlegt werden
            mibelixSetBanCoName = 61,   // Der voll ausgeschriebene Name
            mibelixSetAktivUser = 62,   // den aktiven User für das nächste mal festhalten

            mibelixSetDefaultBLZ = 72,   // Blz des Standard-Kontos
            mibelixSetStartSeite = 73,   // letzte geöffnete Seite merken
            mibelixSetLetzteSeite = 74,   // letzte aktive Seite merken
            mibelixSetStartMonate = 75,   // nur die letzten x Monate als Startanzeige bei aktuellen Buchungen nehmen
            mibelixSetAktivKontoID = 76,   // letztes aktive Konto merken
            mibelixSetUmsAbfrageAb = 77,   // Start-Datum für Umsatz-Abfrage
            mibelixSetMwSt = 78,   // letzte gewählte MwSt merken
            mibelixSetPdfPath = 79,   // alternativer PDF Pfad (muss separat in den Reports angegeben oder sonst gesetzt werden)
            mibelixSetUmsZeilen = 80,   // min. Anzahl an Zeilen für den Großumsatz
            mibelixSetUmsVorZeitraum = 81,   // Vormerker Standard-Abfrage irgendwann ...
            mibelixSetZahlUebTabelle = 82,   // Zahlung immer in Tabelle approximieren
            mibelixSetSkonto = 83,   // Skontobetrag
            mibelixSetMultiPaySuche = 84,   // Common in Eingabemaske rechts alle Profile
            mibelixSetTreeFontSize = 85,   // Font-Size für Start-Tree
            mibelixSetZahlTabZusatz = 86,   // zusätzliche Spalte bei der Approximation
            mibelixSetZahlSplitPos = 87,
            mibelixSetZahlSEPATyp = 88,

            mibelixSetPathBackup = 111,  // Verzeichnis für Backup-Sicherung
            mibelixSetBackupNr = 112,  // max. Nr. (für automatisches Backup)
            mibelixSetBackupAnz = 113,  // Anzahl an Sicherungen
            mibelixSetBackupManLast = 114,  // letztes manelles Backup
            mibelixSetBackupWarn = 115,  // compare date for warning
            mibelixSetPathBackupMan = 116,  // last manual path (to backup)
            mibelixSetBackupPathKompl = 117,

            mibelixSetRegVer = 121,  // lassen wegen alt
            mibelixSetOptTANSize = 160,  // Parameter
            mibelixSetOptTANType = 161,  // Parameter
            mibelixSetLogZeitraum = 162,  // sollen nicht mehr viele da sein
            mibelixSetOptTANSpeed = 163,  // original Wert von TAN-Type (nicht optisch)
            mibelixSetOptTANSizeOld = 164,  // original Wert von TAN-Size (für die Übertragung)

            mibelixSetUmsZahlVWZHinzu = 180,   // Zusatz für VWZHinzu
            mibelixSetUmsZahlBetragAb = 181,   // Untergrenze für VWZHinzu
            mibelixSetUmsRegelAnwAuf = 182,   // Anwenden Sammelaufträge auch finden

            mibelixSetDruckLayout = 255,   // letzter Print-Menüpunkt

            mibelixSetVersion = 351,  // für die Anzeige
            mibelixSetVersionBeta = 352,  // ist nicht Beta
            mibelixSetVersionReal = 353,  // nicht Beta, echte Version
            mibelixSetUpdateDate = 354,
            mibelixSetUpdateInterval = 355,
            mibelixSetUpdateLastCheck = 356,

            mibelixSetBanCoKurzName = 410,  // kurzer Name des Software-Namens

            mibelixSetAutoAbrufArt = 450,
            mibelixSetAutoAbrufTurnus = 451,
            mibelixSetAutoAbrufDatum = 452,

            mibelixSetEbicsMT940Pfad = 510,
            mibelixSetEbicsMT940Format = 511,

            mibelixSetExQIFPath = 600,
            mibelixSetExDTAPathEx = 601,
            mibelixSetExDTAPathIm = 602,
            mibelixSetExADOPath = 603,
            mibelixSetExADOAutoPath = 604,
            mibelixSetExUmsCSVPathEx = 605,
            mibelixSetExUmsCSVPathIm = 606,
            mibelixSetExKontoKompl = 607,
            mibelixSetExMT940Path = 608,
            mibelixSetExCSVPath = 609,
            mibelixSetExDepotPath = 610,
            mibelixSetExPathArchiv = 611,
            mibelixSetExPathTAN = 612,
            mibelixSetExXMLPath = 613,
            mibelixSetExOFXPath = 614,
            mibelixSetExDATEVPath = 615,
            mibelixSetExCSVTrennz = 616,
            mibelixSetExDTIPathIm = 617,

            mibelixSetImXMLFile = 620,
            mibelixSetImQIFFile = 621,
            mibelixSetImMT940File = 622,
            mibelixSetImCSVFile = 623,
            mibelixSetImCAMTFile = 624,
            mibelixSetImXMLCopyPath = 625,

            mibelixSetExCSVFile = 630,
            mibelixSetExMT940File = 631,
            mibelixSetExQIFFile = 632,
            mibelixSetExDATEVFile = 633,
            mibelixSetExCamtFile = 634,
            mibelixSetExExcelFile = 635,
            mibelixSetExExcelPath = 636,
            mibelixSetMenuFavs = 730,
            mibelixSetMenuIcons = 732,

            mibelixSetImgAssBackg = 1001,
            mibelixSetImgAssButtn = 1002,
            mibelixSetImgAssFocus = 1003,

            mibelixSetImgBackVerlauf = 1010,
            mibelixSetImgDlgBackg = 1011,

            // neue Settings, die von den Aufrufern gelesen und gesetzt werden
            AusWertSalden = 24,   // Farbe der Salden-Zeilen in der Auswertung (&H00BBGGRR)
            ImportOFXPath = 626,  // letzte OFX-Importdatei
            PathImExCRE = 627,
            PathImMibelixCRE = 628,
            PathImExSepa = 629,
            PathImMibelixDTAUS = 637,
            PathImMibelixSEPA = 638,

            // Namen der Aufrufer für vorhandene Settings
            PathRoot = mibelixSetPathRoot,
            PROGPATH = mibelixSetPathRoot,
            SQLTemplatePath = mibelixSetPathRoot,
            Program = mibelixSetPathRoot,
            sPathBanco = mibelixSetPathRoot,
            Information = mibelixSetPathRoot,
            sPathBancoDocumentation = mibelixSetPathRoot,
            MibelixDokuPfade = mibelixSetPathRoot,
            Tab_Allgemein_ProgOrdner = mibelixSetPathRoot,
            PathData = mibelixSetPathFixData,
            os_Data = mibelixSetPathFixData,
            gcOptPfadBanken = mibelixSetPathFixData,
            gcOptPfadBPD = mibelixSetPathFixData,
            Tab_Allgemein_DatenOrdner = mibelixSetPathFixData,
            PathAppData = mibelixSetPathAppData,
            UserPath = mibelixSetPathAppData,
            appdir = mibelixSetPathAppData,
            LogPath = mibelixSetPathAppData,
            ReminderPath = mibelixSetPathAppData,
            CounterPath = mibelixSetPathAppData,
            Shortdatapath = mibelixSetPathAppData,
            mibelixSetPathCounter = mibelixSetPathAppData,
            Tab_Allgemein_PersonalOrdner = mibelixSetPathAppData,
            ALFNETDIR = mibelixSetPathAllUser,
            UserDatPath = mibelixSetPathAllUser,
            MibelixSession = mibelixSetPathAllUser,
            MibelixHomeData = mibelixSetPathAllUser,
            alfopHomePath = mibelixSetPathAllUser,
            kMibelixDBOptPath = mibelixSetPathAllUser,
            DATAPATH = mibelixSetPathUserData,
            DBPATH = mibelixSetPathUserData,
            DbPath = mibelixSetPathUserData,
            IO_DbPath = mibelixSetPathUserData,
            alfopLizenzPath = mibelixSetPathUserData,
            mibelixAppLogPath = mibelixSetPathLogfile,
            AOSetINIFileName = mibelixSetIniDatei,
            CompanyName = mibelixSetBanCoName,
            MibelixBanCoVersion = mibelixSetBanCoName,
            mibelixOptionAppName = mibelixSetBanCoName,
            AuswLetzten = mibelixSetStartMonate,
            KontoID = mibelixSetAktivKontoID,
            LastSkonto = mibelixSetSkonto,
            gcOptStdSkonto = mibelixSetSkonto,
            Verlauf1 = mibelixSetBackColorVerlauf1,
            Verlauf2 = mibelixSetBackColorVerlauf2,
            netFormColor = mibelixSetBackColor,
            netGridColor1 = mibelixSetGridColorBack1,
            netGridColor2 = mibelixSetGridColorBack2,
            netGridSelColor1 = mibelixSetGridColorSelBack1,
            netGridSelForeColor = mibelixSetGridColorSelText,
            selColor = mibelixSetBackColorGrafik,
            AOSetAuszugsOrdner = mibelixSetPdfPath,
            kMibelixDBAuszuege = mibelixSetPdfPath,
            AOSetAutoSichOrdner = mibelixSetPathBackup,
            AOSetAutoSichAnzahl = mibelixSetBackupAnz,
            AOSetSicherungsDatum = mibelixSetBackupManLast,
            AOSetLastBackupDB = mibelixSetPathBackupMan,
            kMibelixDBPath = mibelixSetPathBackupMan,
            AOSetAutoSichPfad = mibelixSetBackupPathKompl,
            Version = mibelixSetVersion,
            MibelixNetVersion = mibelixSetVersion,
            os_Update = mibelixSetVersionReal,
            os_UpdateDate = mibelixSetUpdateDate,
            mibelixAppUpdateSearch = mibelixSetUpdateInterval,
            Layout_Background = mibelixSetImgDlgBackg,
            alfopConnWinBackground = mibelixSetImgDlgBackg,
            Ribbon_Favs = mibelixSetMenuFavs,
            ci_Favoriten = mibelixSetMenuFavs,
            Ribbon_Colors = mibelixSetMenuIcons,
            cuRibbon = mibelixSetMenuIcons,
            AOSetArchivOrdner = mibelixSetExPathArchiv,
            ARCHIV_BACKUPPATH = mibelixSetExPathArchiv,
            Tab_Export_Trennzeichen = mibelixSetExCSVTrennz,
            Tab_Export_Datei = mibelixSetExCSVFile,
            Tab_MT940_Datei = mibelixSetExMT940File,
            Tab_QIF_Datei = mibelixSetExQIFFile,
            Tab_DATEV_Datei = mibelixSetExDATEVFile,
            Tab_Export_CAMT_Datei = mibelixSetExCamtFile,
            Tab_Excel_Datei = mibelixSetExExcelFile,
            Tab_OFX_Datei = mibelixSetExOFXPath,
            Tab_Depot_Datei = mibelixSetExDepotPath,
            Tab_ADB_Datei = mibelixSetExKontoKompl,
            Tab_ADOX_Datei = mibelixSetExADOPath,
            OPT_ADOFILE = mibelixSetExADOPath,
            PathImportExport = mibelixSetImCSVFile,
            ImportCSVPath = mibelixSetImCSVFile,
            PathImExSWIFT = mibelixSetImMT940File,
            ImportMT940Path = mibelixSetImMT940File,
            PathImExQif = mibelixSetImQIFFile,
            ImportQIFPath = mibelixSetImQIFFile,
            PathImport = mibelixSetImXMLFile,
            ImportXMLPath = mibelixSetImXMLFile,
            PathImExAlfusr = mibelixSetImCAMTFile,
            ImportCAMTPath = mibelixSetImCAMTFile,
            PathImExOFX = ImportOFXPath,
            PathImExDTAUS = mibelixSetExDTAPathIm,
            ImportDTAUSPath = mibelixSetExDTAPathIm,
            ImportDTAZVPath = mibelixSetExDTIPathIm,
            Import_XMLCopyPath = mibelixSetImXMLCopyPath,
            PathImExBanco = mibelixSetExUmsCSVPathIm,
            ImportPath_old = mibelixSetExUmsCSVPathIm,
            ImportMT940Path_old = mibelixSetExMT940Path,
            ImportQIFPath_old = mibelixSetExQIFPath,
            ImportCAMTPath_old = mibelixSetExXMLPath
        }

        #region private vars

        /// <summary>
        /// This folder name is appended to both application-data folders by GetSettDefaultPath.
        /// Changing it moves the default location, and it makes stored paths compare as non-default
        /// in SetSettingPaths.
        /// </summary>
        private const string BANCO7 = "MIBELIXBanCo7";
        private const string INI_PATHS = "paths.ini";
        private const string INI_USB = "USB.ini";
    #endregion

    #endregion

    #region Interface

    #region private Getter

    /// <summary>
    /// This is one COM component shared by every static method. The catch blocks of GetSetting,
    /// GetLong, SetSetting and ReadIni replace it after a failure. SetFlag, WriteIni, HasRight,
    /// ParseRights and IsAllowed call it without that retry.
    /// </summary>
    static private MibelixMessageBox7.clsMibelixMsgBox amb = new MibelixMessageBox7.clsMibelixMsgBox();
    static private clsFarben mFarben = new clsFarben();

    #endregion

    /// <summary>
    /// Set or reset the common flag for a grid user management
    /// </summary>
    public static void SetFlag(mibelixFlags flag, bool newValue)
    {
        // The cast keeps the numeric value. mibelixFlags numbers must therefore match
        // mibelixEnFlags of the component, or a different flag is set.
        MibelixMessageBox7.mibelixEnFlags enFlag = (MibelixMessageBox7.mibelixEnFlags)flag;
        amb.set_MibelixBanCoSetFlag(ref enFlag, ref newValue);
    }

    /// <summary>
    /// Returns the common flag for a grid user management
    /// </summary>
    public static bool GetFlag(mibelixFlags flag)
    {
        MibelixMessageBox7.mibelixEnFlags enFlag = (MibelixMessageBox7.mibelixEnFlags)flag;
        return amb.get_MibelixBanCoSetFlag(ref enFlag);
    }

    /// <summary>
    /// Returns the selected setting as string for the grid user management
    /// </summary>
    public static string GetSetting(mibelixSettings setting)
    {
        MibelixMessageBox7.mibelixEnSettings enSetting;
        try
        {
            enSetting = (MibelixMessageBox7.mibelixEnSettings)setting;
            return amb.MibelixBanCoGetSetting(ref enSetting);
        }
        catch (System.Exception)
        {
            // On any exception the component is rebuilt and the call is made once more. A second
            // failure propagates to the caller.
            amb = new MibelixMessageBox7.clsMibelixMsgBox();
            enSetting = (MibelixMessageBox7.mibelixEnSettings)setting;
            return amb.MibelixBanCoGetSetting(ref enSetting);
        }
    }

    /// <summary>
    /// Returns the selected setting as int for the grid user management
    /// </summary>
    public static int GetLong(mibelixSettings setting)
    {
        string strLong;
        int lngLong;
        MibelixMessageBox7.mibelixEnSettings enSetting;
        try
        {
            enSetting = (MibelixMessageBox7.mibelixEnSettings)setting;
            strLong = amb.MibelixBanCoGetSetting(ref enSetting);
            lngLong = 0;
            // An empty string from the component fails both the "&H" test and TryParse, so it
            // yields 0. A null result makes StartsWith throw, which lands in the catch below.
            if (strLong.StartsWith("&H"))
            {
                // A value such as "&HFF" is read as hex and gives 255. NumberStyles.HexNumber
                // reads all eight digits as a 32-bit pattern, so "&HFFFFFFFF" gives -1, not an
                // overflow. A hex part that is not valid makes int.Parse throw, which leads to the
                // catch, a new component and a second read.
                lngLong = int.Parse(strLong.Substring(2), System.Globalization.NumberStyles.HexNumber);
                return lngLong;
            }
            else if (System.Int32.TryParse(strLong, out lngLong))
                return lngLong;
            return 0;
        }
        catch (System.Exception)
        {
            // Any failure in the block above, whether from the COM call or from int.Parse,
            // replaces the shared component and reads once more. An exception from this second
            // attempt reaches the caller.
            amb = new MibelixMessageBox7.clsMibelixMsgBox();
            enSetting = (MibelixMessageBox7.mibelixEnSettings)setting;
            strLong = amb.MibelixBanCoGetSetting(ref enSetting);
            lngLong = 0;
            // This path checks for null and uses TryParse, so a bad or missing value here gives 0
            // instead of throwing.
            if (strLong != null && strLong.StartsWith("&H"))
            {
                // Hex is parsed with the invariant culture here, while the decimal TryParse below
                // uses the current culture.
                if (System.Int32.TryParse(strLong.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out lngLong))
                    return lngLong;
                return 0;
            }
            if (System.Int32.TryParse(strLong, out lngLong))
                return lngLong;
            return 0;
        }
    }

    /// <summary>
    /// Setzt die common Settings für eine grid user management (für UseAnalyzer, ...)
    /// </summary>
    public static void SetSetting(mibelixSettings setting, string newValue)
    {
        MibelixMessageBox7.mibelixEnSettings enSetting;
        try
        {
            enSetting = (MibelixMessageBox7.mibelixEnSettings)setting;
            // newValue is passed by ref, but any change the component makes stays inside this
            // method.
            amb.MibelixBanCoSetSetting(ref enSetting, ref newValue);
        }
        catch (System.Exception)
        {
            amb = new MibelixMessageBox7.clsMibelixMsgBox();
            enSetting = (MibelixMessageBox7.mibelixEnSettings)setting;
            amb.MibelixBanCoSetSetting(ref enSetting, ref newValue);
        }
    }

    public static void ReadPathsIni(string PathsIni, ref string CurUser, ref string AllUser)
    {
        CurUser = clsINIFile.ReadIniValue(PathsIni, "Paths", "CurUser");
        AllUser = clsINIFile.ReadIniValue(PathsIni, "Paths", "AllUser");
    }

    /// <summary>
    /// liest den User- oder Allgemeinen INI-Datei Eintrag mit diesem Namen aus
    /// </summary>
    public static string ReadIni(string Section, string Key, bool AllUser)
    {
        string strValue;
        try
        {
            strValue = amb.MibelixBanCoReadIni(ref Section, ref Key, ref AllUser);
            // A null or empty first read returns an empty string instead of null.
            if (!string.IsNullOrEmpty(strValue))
                return amb.MibelixBanCoReadIni(ref Section, ref Key, ref AllUser);
            else
                return "";
        }
        catch (System.Exception)
        {
            amb = new MibelixMessageBox7.clsMibelixMsgBox();
            strValue = amb.MibelixBanCoReadIni(ref Section, ref Key, ref AllUser);
            if (!string.IsNullOrEmpty(strValue))
                return amb.MibelixBanCoReadIni(ref Section, ref Key, ref AllUser);
            else
                return "";
        }
    }

    /// <summary>
    /// Schreibt die Option als User- oder Allgemeiner INI-Datei Eintrag
    /// </summary>
    public static bool WriteIni(string Section, string Key, string Value, bool AllUser)
    {
        // This call has no retry. An exception from the component reaches the caller directly.
        return amb.MibelixBanCoWriteIni(ref Section, ref Key, ref Value, ref AllUser);
    }

    /// <summary>
    /// Setzt die Grund-Pfade, und legt auch die INI-Datei bei Bedarf an
    /// Bei CurUser="" (außer USB) wird der allgemeine Pfad als Speicherort verwendet
    /// </summary>
    public static bool SetSettingPaths(string AllUser, string CurUser)
    {
        string prgPathAllUser = GetSettDefaultPath(true);
        // These are the per-machine and per-user defaults. The branch below compares against them
        // to tell a default start from a moved or USB setup.
        string prgPathCurUser = GetSettDefaultPath(false);

        // fehlende Verzeichnisse anlegen
        if (!string.IsNullOrEmpty(CurUser) && !System.IO.Directory.Exists(CurUser))
        {
            System.IO.Directory.CreateDirectory(CurUser);
        }
        if (!System.IO.Directory.Exists(AllUser))
        {
            System.IO.Directory.CreateDirectory(AllUser);
        }

        // normal oder USB-Stick?
        if (AllUser != prgPathAllUser || CurUser != prgPathCurUser)
        {
            string inifile;
            // USB builds keep their paths in USB.ini beside the other settings. Normal builds use
            // paths.ini. In the default case, only normal builds delete their file.
            if (GetFlag(mibelixFlags.mibelixFlgUSBVersion))
            {
                inifile = prgPathAllUser + INI_USB;
            }
            else
            {
                // create if not exists? i.e. for the "startdir"
                if (!System.IO.Directory.Exists(prgPathAllUser))
                {
                    System.IO.Directory.CreateDirectory(prgPathAllUser);
                }
                inifile = prgPathAllUser + INI_PATHS;
            }
            // A non-default setup stores both folders in the Paths section of the chosen INI file.
            clsINIFile.WriteIniValue(inifile, "Paths", "AllUser", AllUser);
            clsINIFile.WriteIniValue(inifile, "Paths", "CurUser", CurUser);
        }
        else
        {
            // bei normalem Programmstart machen wir die Datei platt, dann nehmen wir auch den defaulting-Wert
            if (!GetFlag(mibelixFlags.mibelixFlgUSBVersion))
            {
                // Only the default case reaches this branch, so AllUser equals prgPathAllUser and
                // that folder was created above. File.Delete does not throw when the file is
                // absent, so this runs on every default start. The next start then falls back to
                // the default paths.
                System.IO.File.Delete(prgPathAllUser + INI_PATHS);
            }       
        }

        return true;
    }

    /// <summary>
    /// Setzt die Grund-Pfade, und legt auch die INI-Datei bei Bedarf an
    /// Bei CurUser="" (außer USB) wird der allgemeine Pfad als Speicherort verwendet
    /// </summary>
    public static bool SetSettingPathsWithMove(string AllUser, string CurUser)
    {
        // This computes the same defaults as SetSettingPaths. The difference lies only in which
        // INI section is written.
        string prgPathAllUser = GetSettDefaultPath(true);
        string prgPathCurUser = GetSettDefaultPath(false);

        // fehlende Verzeichnisse anlegen
        if (!string.IsNullOrEmpty(CurUser) && !System.IO.Directory.Exists(CurUser))
        {
            System.IO.Directory.CreateDirectory(CurUser);
        }
        if (!System.IO.Directory.Exists(AllUser))
        {
            System.IO.Directory.CreateDirectory(AllUser);
        }

        // normal oder USB-Stick?
        if (AllUser != prgPathAllUser || CurUser != prgPathCurUser)
        {
            string inifile;
            if (GetFlag(mibelixFlags.mibelixFlgUSBVersion))
            {
                inifile = prgPathAllUser + INI_USB;
            }
            else
            {
                // create if not exists? i.e. for the "startdir"
                if (!System.IO.Directory.Exists(prgPathAllUser))
                {
                    System.IO.Directory.CreateDirectory(prgPathAllUser);
                }
                inifile = prgPathAllUser + INI_PATHS;
            }
            // Unlike SetSettingPaths, this leaves the Paths section alone. It records the
            // requested folders in the Change section and sets DoChange to 1, so the active paths
            // do not change here.
            clsINIFile.WriteIniValue(inifile, "Change", "NewAllUser", AllUser);
            clsINIFile.WriteIniValue(inifile, "Change", "NewCurUser", CurUser);
            clsINIFile.WriteIniValue(inifile, "Change", "DoChange", "1");
        }
        else
        {
            // bei normalem Programmstart machen wir die Datei platt, dann nehmen wir auch den defaulting-Wert
            if (!GetFlag(mibelixFlags.mibelixFlgUSBVersion))
            {
                // Deleting paths.ini also discards any pending Change section stored in it.
                System.IO.File.Delete(prgPathAllUser + INI_PATHS);
            }
        }

        return true;
    }

    /// <summary>
    /// berechnet den Pfad, in den User- oder Allgemeinen Settings immer gesetzt wird (für erste Benutzung/Installation)
    /// </summary>
    private static string GetSettDefaultPath(bool AllUser)
    {
        string strPath = "";
        if (AllUser)
            strPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
        else
            strPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

        // Callers join file names directly onto this path (prgPathAllUser + INI_PATHS), so it must
        // end in a backslash. For example, "C:\ProgramData" becomes
        // "C:\ProgramData\MIBELIXBanCo7\".
        if (!strPath.EndsWith(@"\"))
            strPath += @"\";
        strPath += BANCO7 + @"\";
        return strPath;
    }

    /// <summary>
    /// Prüft, ob der User einen bestimmten Recht hat ab...
    /// 0=kein; 1=Sicht; 2=Buch; 3=Umsatz; 4=Send; 5=Konten; 6=Administration
    /// </summary>
    public static bool HasRight(mibelixRights right)
    {
    	// This overload passes KontoID 0 and false to the component.
    	return amb.MibelixBanCoHasRight((MibelixMessageBox7.mibelixEnRights)right, 0, false);
    }

    public static bool HasRight(mibelixRights right, int KontoID)
    {
        return amb.MibelixBanCoHasRight((MibelixMessageBox7.mibelixEnRights)right, KontoID, false);
    }
    
    public static bool RightSetKontoId(int KontoId, string BLZ, string Konto, string UnterKonto)
    {
    	return amb.MibelixBanCoRightsSetKontoID(KontoId, ref BLZ, ref Konto, ref UnterKonto);
    }
    
    public static bool ParseRights(string rights)
    {
    	return amb.MibelixBanCoParseRights(rights);
    }

    /// <summary>
    /// ruft die Freigabe für eine bestimmte Funktion ab
    /// </summary>
    public static bool IsAllowed(mibelixFunctions func)
    {
        // This overload always passes true as the bShow argument.
        return amb.MibelixBanCoIsAllowed((MibelixMessageBox7.mibelixEnFunctions)func, true);
    }

    public static bool IsAllowed(mibelixFunctions func, bool bShow)
    {
        return amb.MibelixBanCoIsAllowed((MibelixMessageBox7.mibelixEnFunctions)func, bShow);
    }

    /// <summary>
    /// ruft die Freigabe für eine bestimmte Funktion ab
    /// </summary>
    public static string IsAllowedVersionText(mibelixFunctions func, out string FunctionText)
    {
        string FuncText = "";
        // Functions without a case keep this default. They report "Profi-Version" and an empty
        // FunctionText.
        mibelixCommRegVer rv = mibelixCommRegVer.RegProfi;

        // For example, mibelixFunRechte returns "Business-Version" with FunctionText
        // "Rechte-Verwaltung", and mibelixFunAuswertung returns "Spezial-Version" with
        // "Auswertung". No case selects RegBasis or RegEasy.
        switch (func)
        {
            case mibelixFunctions.mibelixFunArchiv:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Archivierung";
                break;
            case mibelixFunctions.mibelixFunAuswertung:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Auswertung";
                break;
            case mibelixFunctions.mibelixFunBaufi:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Baufi-Rechner";
                break;
            case mibelixFunctions.mibelixFunBudget:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Budget-Planung";
                break;
            case mibelixFunctions.mibelixFunDepotFull:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Depot-Verwaltung (Kauf/Verkauf/Chart)";
                break;
            case mibelixFunctions.mibelixFunDepotShow:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Depotbestand abrufen und anzeigen";
                break;
            case mibelixFunctions.mibelixFunDTAAssistent:
                rv = mibelixCommRegVer.RegProfi; FuncText = "DTA-Assistent";
                break;
            case mibelixFunctions.mibelixFunEPay:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "E.Pay (Zahlungen automatisch aus der Zwischenablage übernehmen)";
                break;
            case mibelixFunctions.mibelixFunExpAuswCSV:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Export von Auswertungen im CSV-Format";
                break;
            case mibelixFunctions.mibelixFunExpAutoADO:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "ADO-Export";
                break;
            case mibelixFunctions.mibelixFunExportAll:
                rv = mibelixCommRegVer.RegProfi; FuncText = "erweiterter Export / Import";
                break;
            case mibelixFunctions.mibelixFunExpQIF_OFX:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Export im QIF- oder OFX-Format";
                break;
            case mibelixFunctions.mibelixFunExpSpezial:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "erweiterter Export / Import";
                break;
            case mibelixFunctions.mibelixFunExpTANListe:
                rv = mibelixCommRegVer.RegProfi; FuncText = "TAN-Liste importieren/exportieren";
                break;
            case mibelixFunctions.mibelixFunFarben:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Eigene Farben für Umsatz-Markierung";
                break;
            case mibelixFunctions.mibelixFunFestgeld:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Festgeld-Vergleich";
                break;
            case mibelixFunctions.mibelixFunFreistell:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Freistellaufträge verwalten";
                break;
            case mibelixFunctions.mibelixFunGeldcard:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Geldkarte auslesen/Handykarte laden";
                break;
            case mibelixFunctions.mibelixFunGlaeubigerID:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "Mehrere Gläubiger-IDs verwalten";
                break;
            case mibelixFunctions.mibelixFunKatEdit:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Kategorien bearbeiten";
                break;
            case mibelixFunctions.mibelixFunKontenEasy:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Mehr als 3 Konten verwalten bzw. einrichten";
                break;
            case mibelixFunctions.mibelixFunKontenFull:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Konten";
                break;
            case mibelixFunctions.mibelixFunKontenOffl:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Offline-Konten anlegen und verwalten";
                break;
            case mibelixFunctions.mibelixFunKontenPayPal:
                rv = mibelixCommRegVer.RegProfi; FuncText = "PayPal-Konten anlegen und abrufen";
                break;
            case mibelixFunctions.mibelixFunKontoauszug:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Elektronische Kontoauszüge";
                break;
            case mibelixFunctions.mibelixFunKontoMedien:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Mehrere wechselnde Sicherheitsmedien pro Konto";
                break;
            case mibelixFunctions.mibelixFunKostenstellen:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "Kostenstellen";
                break;
            case mibelixFunctions.mibelixFunLastschrift:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Lastschriften";
                break;
            case mibelixFunctions.mibelixFunLastTermin:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Termin-Lastschriften";
                break;
            case mibelixFunctions.mibelixFunLayout:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Layout anpassen";
                break;
            case mibelixFunctions.mibelixFunLBSBauspar:
                rv = mibelixCommRegVer.RegProfi; FuncText = "LBS-Bausparkonten abrufen";
                break;
            case mibelixFunctions.mibelixFunOnlAusland:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Auslandszahlungen";
                break;
            case mibelixFunctions.mibelixFunOnlKDM:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Kundenmeldung an Ihr Institut";
                break;
            case mibelixFunctions.mibelixFunOnlTermin:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Daueraufträge und Terminüberweisungen";
                break;
            case mibelixFunctions.mibelixFunPicIt:
                rv = mibelixCommRegVer.RegProfi; FuncText = "PicIt - Android-App für Fotoerkennung von Zahlungen";
                break;
            case mibelixFunctions.mibelixFunPlanung:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Erwartete Lastschriften";
                break;
            case mibelixFunctions.mibelixFunPlanEingang:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "Abgleich/Erinnerung geplante Zahlungs-Eingänge";
                break;
            case mibelixFunctions.mibelixFunPlanZahl:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Geplante Zahlungen";
                break;
            case mibelixFunctions.mibelixFunRechnungen:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "Rechnungen erfassen";
                break;
            case mibelixFunctions.mibelixFunRechte:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "Rechte-Verwaltung";
                break;
            case mibelixFunctions.mibelixFunRegelEdit:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Neue Regeln anlegen oder Regeln bearbeiten";
                break;
            case mibelixFunctions.mibelixFunSammel:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Sammelaufträge anlegen und verwalten";
                break;
            case mibelixFunctions.mibelixFunSammelRueck:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "Rücklastschriften bei Sammellastschriften verwalten";
                break;
            case mibelixFunctions.mibelixFunSammelSuche:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "Sammelaufträge suchen";
                break;
            case mibelixFunctions.mibelixFunSammelZahl:
                rv = mibelixCommRegVer.RegBusiness; FuncText = "Verwaltung wiederkehrender Zahlungen";
                break;
            case mibelixFunctions.mibelixFunSSC_DKB:
                rv = mibelixCommRegVer.RegProfi; FuncText = "DKB-Kreditkartenkonto abrufen";
                break;
            case mibelixFunctions.mibelixFunTagesgeld:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Tagesgeld-Optimierer";
                break;
            case mibelixFunctions.mibelixFunTerminManuel:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Manuelle Terminaufträge";
                break;
            case mibelixFunctions.mibelixFunTicker:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "BanCo-Ticker";
                break;
            case mibelixFunctions.mibelixFunUmsDateiZuor:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Datei mit Umsatz verknüpfen (zuordnen) können";
                break;
            case mibelixFunctions.mibelixFunUmsEdit:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Splitten und Editieren von Umsätzen";
                break;
            case mibelixFunctions.mibelixFunUmsDruckAbsteigend:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Umsatz-Druck in umgekehrter Reihenfolge";
                break;
            case mibelixFunctions.mibelixFunUmsVorschau:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Umsatz-Vorschau";
                break;
            case mibelixFunctions.mibelixFunUSBVersion:
                rv = mibelixCommRegVer.RegProfi; FuncText = "USB-Version";
                break;
            case mibelixFunctions.mibelixFunUserFull:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Mehr als einen Benutzer anlegen können";
                break;
            case mibelixFunctions.mibelixFunZahlOffSplit:
                rv = mibelixCommRegVer.RegProfi; FuncText = "Offline-Buchung direkt bei Eingabe splitten";
                break;
            case mibelixFunctions.mibelixFunZahlPlatzhalter:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Platzhalter im Verwendungszweck";
                break;
            case mibelixFunctions.mibelixFunZahlVorlagen:
                rv = mibelixCommRegVer.RegSpezial; FuncText = "Beliebig viele Zahlungsvorlagen pro Empfänger";
                break;
        }

        // The out parameter is assigned on every path, including functions with no case, where it
        // is empty.
        FunctionText = FuncText;
        return VersionText(rv);
    }

    private static string VersionText(mibelixCommRegVer regVer)
    {
        switch (regVer)
        {
            case mibelixCommRegVer.RegBasis: return "Basis-Version";
            case mibelixCommRegVer.RegSpezial: return "Spezial-Version";
            case mibelixCommRegVer.RegProfi: return "Profi-Version";
            case mibelixCommRegVer.RegBusiness: return "Business-Version";
            case mibelixCommRegVer.RegEasy: return "Easy-Version";
            // This returns an empty string only for values outside the enum. IsAllowedVersionText
            // always passes one of the named values.
            default: return "";
        }
    }

    /// <summary>
    /// Einheitliche Prüfung und Ausgabe der Default-Pfade
    /// </summary>
    public static string GetFullPath(string Root, string path)
    {
        try
        {
            // bei USB-Version ist der relative Root wichtig
            if (!Path.IsPathRooted(path))
            {
                string curDir = Root;
                // With Root "E:\BanCo\" and path "Daten\User", the result is
                // "E:\BanCo\Daten\User". GetFullPath also resolves "..", so "..\x" becomes "E:\x".
                // If Root itself is relative, it is resolved against the current directory.
                string full = Path.Combine(curDir, path);
                return Path.GetFullPath(full);
            }
            return path;
        }
        catch
        {
            return path;
        }
    }

    /// <summary>
    /// relativen Pfad berechnen.
    /// </summary>
    public static string GetRelativePath(string absPath, string relTo)
    {
        // A path starting with a backslash, including a UNC path, is returned unchanged. Any other
        // path must be absolute, because new Uri throws UriFormatException on a relative one.
        if (absPath.StartsWith(@"\")) return absPath;
        
        Uri pathUri = new Uri(absPath);
        // Folders must end in a slash
        if (!relTo.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            relTo += Path.DirectorySeparatorChar;
        }
        Uri folderUri = new Uri(relTo);
        // MakeRelativeUri escapes characters such as spaces ("%20"). Unescaping and turning '/'
        // into '\' gives a plain Windows path.
        return Uri.UnescapeDataString(folderUri.MakeRelativeUri(pathUri).ToString().Replace('/', Path.DirectorySeparatorChar));
    }

    /// <summary>
    /// auf Programmdateien prüfen und bei Unzulässigkeit warnen
    /// </summary>
    public static bool PathIsNotProgramFiles(string path)
    {
        string strPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
        // This is a case-sensitive substring test, so only paths that contain the folder text with
        // the same casing trigger the warning.
        if (path.Contains(strPath))
        {
            // No is the default button, so pressing Enter rejects the path. The method returns
            // true both for paths outside the folder and for a confirmed choice.
            if (MessageBox.Show("Auf einen Ordner unterhalb des Programmordners\n" +
                strPath + "\nhat das Programm in der Regel keine ausreichenden Schreibrechte.\n" +
                "Dies kann zu Problemen führen und wird nicht empfohlen.\n\nMöchten Sie diesen Pfad trotzdem wählen?", "Pfad prüfen",
                    MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // ja es ist gewollt
                return true;
            }
            else return false;
        }
        // Standard-Rückgabe
        return true;
    }

    /// <summary>
    /// bietet einen FolderBrowserDialog an
    /// </summary>
    public static string BrowseFolder(string Text, string DefaultFolder)
    {
        System.Windows.Forms.FolderBrowserDialog BankCoBrowser = new System.Windows.Forms.FolderBrowserDialog();

        BankCoBrowser.Description = "Bitte wählen Sie den gewünschten Pfad für die allgemeinen Einstellungen";
        // An empty or blank DefaultFolder starts the dialog in the user data folder stored in the
        // settings.
        if (string.IsNullOrWhiteSpace(DefaultFolder))
            BankCoBrowser.SelectedPath = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathUserData);
        else
            BankCoBrowser.SelectedPath = System.IO.Path.GetDirectoryName(DefaultFolder);
        // Cancel gives an empty string. Any other result returns the chosen folder with exactly
        // one trailing backslash, so callers can append file names.
        if (BankCoBrowser.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            return "";
        else if (BankCoBrowser.SelectedPath.EndsWith(@"\"))
            return BankCoBrowser.SelectedPath;
        else
            return BankCoBrowser.SelectedPath + @"\";
    }

    /// <summary>
    /// öffnet den Windows Explorer in angegebenem Pfad
    /// </summary>
    public static void OpenExplorer(string path)
    {
        // A folder that does not exist is ignored silently, and no Explorer window opens.
        if (Directory.Exists(path))
            System.Diagnostics.Process.Start("explorer.exe", path);
    }

    /// <summary>
    /// Stellt das BanCo7-Options-Fenster dar (aus modaler Sicht)
    /// </summary>
    public static bool ShowOptions()
    {
        OptionWindow myView = new OptionWindow();
        // ShowDialog blocks the caller until the options window closes.
        myView.ShowDialog(); // we need it to be modal;
        // Result is read after the modal window has closed.
        return myView.Result;
    }

    /// <summary>
    /// Stellt das BanCo7-Options-Fenster dar (aus modaler Sicht)
    /// </summary>
    public static bool ShowOptions(string Funktion)
    {
        OptionWindow myView = new OptionWindow();
        // The page has to be chosen before ShowDialog, which blocks until the window is closed.
        myView.ShowPage(Funktion);
        myView.ShowDialog(); // we need it to be modal;
        return myView.Result;
    }

    /// <summary>
    /// Stellt das BanCo7-Input-Fenster dar (aus modaler Sicht)
    /// </summary>
    public static string InputBox(string Titel, string Text, bool Password)
    {
        InputBox myView = new InputBox();
        // The Text argument fills the myTitel element, and Titel becomes the window caption.
        myView.myTitel.Text = Text;
        myView.Title = Titel;
        myView.Password = Password;
        myView.ShowDialog(); // we need it to be modal;
        return myView.Result;
    }

    /// <summary>
    /// Stellt das BanCo7-Message-Fenster dar (aus modaler Sicht)
    /// </summary>
    public static MessageBoxResult MsgBox(string Text)
    {
        // The caption comes from the stored short program name. Each call reads it again through
        // the component.
        string Titel = GetSetting(mibelixSettings.mibelixSetBanCoKurzName);
        return MsgBox(Text, Titel, MessageBoxButton.OK);
    }
    public static MessageBoxResult MsgBox(string Text, string Titel)
    {
        return MsgBox(Text, Titel, MessageBoxButton.OK);
    }
    public static MessageBoxResult MsgBox(string Text, string Titel, MessageBoxButton button)
    {
        // The image argument of the overload below is not passed on. Both overloads build the
        // dialog only from the buttons.
        MsgBox myMsg = new MsgBox(button);
        myMsg.myText.Text = Text;
        myMsg.Title = Titel;
        myMsg.ShowDialog(); // we need it to be modal;
        return myMsg.Result;
    }
    public static MessageBoxResult MsgBox(string Text, string Titel, MessageBoxButton button, MessageBoxImage image)
    {
        MsgBox myMsg = new MsgBox(button);
        myMsg.myText.Text = Text;
        myMsg.Title = Titel;
        myMsg.ShowDialog(); // we need it to be modal;
        return myMsg.Result;
    }

    public static MessageBoxResult MsgBox(string Text, string Titel, MessageBoxButton button, mibelixFlags flag)
    {
        // The flag is given both to the constructor and to the optFlag control of the dialog.
        MsgBox myMsg = new MsgBox(button, flag);
        myMsg.myText.Text = Text;
        myMsg.Title = Titel;
        myMsg.optFlag.Flag = flag;
        myMsg.ShowDialog(); // we need it to be modal;
        return myMsg.Result;
    }

    /// <summary>
    /// Gibt eine clsFarben-Instanz zurück, in der die Farb-Settings verwaltet werden
    /// </summary>
    static public clsFarben Farben
    {
        // This is one instance for the whole process. Every caller shares the same colour settings
        // object.
        get { return mFarben; }
    }
    #endregion
}
}
