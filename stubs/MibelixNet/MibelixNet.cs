// STAND-IN für die Online-Banking-Engine MibelixNet (HBCI/EBICS-Dialoge mit den Bank-Servern),
// die nicht zu den Quellen gehört. Sie hat nur die Mitglieder, die BelviBex (009), NorbeDex (043),
// EbicsAdmin (007) und frmConnection aufrufen, und wird in MibelixNetClient (010) mitgebaut.
// Jeder Auftrag läuft über die Klassen des Clients (clsUser mit MibelixLogin, clsBanken und
// clsBankDaten aus BankDaten, clsKonten, clsPIN, frmConnection) gegen die Datenbank des
// angemeldeten Benutzers. Es wird keine Bank kontaktiert: nichts wird gesendet, abgerufen oder
// synchronisiert, und das Protokoll von frmConnection sagt das. Erfolg heißt hier: der Auftrag ist
// über die Daten des Benutzers gelaufen.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.NetClient
{
    public class MibelixNet
    {
        public event SendFinishedEventHandler SendFinished;

        private Connection mDb;
        private frmConnection mFrm;
        private bool mAngemeldet = false;
        private string mLoginLog = "";
        // Konten, die AktualisiereKonto für den nächsten Send vorgemerkt hat
        private List<int> mAbruf = new List<int>();

        public MibelixNet()
        {
            User = new clsUser(AppDomain.CurrentDomain.BaseDirectory);
        }

        public clsUser User { get; private set; }

        /// <summary>
        /// Anmeldung ohne Fenster (User.UserID, sonst der aktive Benutzer) und seine Datenbank.
        /// </summary>
        public bool LoginUser()
        {
            mAngemeldet = User.Login(out mLoginLog);
            if (mAngemeldet)
                mDb = new Connection(User.Pfad, Connection.DBPasswort);
            return mAngemeldet;
        }

        /// <summary>
        /// Neuer EBICS-Zugang: wird in BankDaten eingetragen; Schlüssel werden weder erzeugt noch an
        /// die Bank geschickt.
        /// </summary>
        public bool Einr()
        {
            if (!LoginUser()) return Fehler();
            RecordSet rs = new RecordSet("SELECT * FROM BankDaten", mDb);
            rs.AddNew("ID", "BankDaten");
            rs.SetValue("BankName", "Neuer EBICS-Zugang");
            rs.SetLong("Sicherheitsmodus", (int)HbSecModus.EBICS);
            rs.Update();
            rs.Close();
            return true;
        }

        public bool Sync(int BankID)
        {
            if (!Gefunden(BankID)) return false;
            Starte().DoSync(this, BankID);
            return true;
        }

        public bool SyncBankKeys(int BankID, bool bExitEXE)
        {
            if (!Gefunden(BankID)) return false;
            Starte().DoSyncBankKeys(this, BankID, bExitEXE);
            return true;
        }

        public bool BankKeysAndSync(int BankID)
        {
            if (!Gefunden(BankID)) return false;
            Starte().DoBankKeysAndSync(this, BankID);
            return true;
        }

        public bool Protokoll(int BankID, bool bExitEXE)
        {
            if (!Gefunden(BankID)) return false;
            Starte().DoProtokoll(this, BankID, bExitEXE);
            return true;
        }

        /// <summary>
        /// Sendet die Aufträge mit diesem Status und ruft die vorgemerkten Konten ab; am Ende
        /// beendet frmConnection das Programm.
        /// </summary>
        public bool Send(int Status)
        {
            return Senden(Status, true);
        }

        /// <summary>
        /// Wie Send, meldet das Ende aber über SendFinished (Ticker).
        /// </summary>
        public bool Send(int Status, bool bSendHbci)
        {
            return Senden(Status, false);
        }

        /// <summary>
        /// Merkt ein Konto für den nächsten Send vor. Offline-Konten haben keinen Abruf, PIN/TAN-
        /// Konten seit PSD2 nicht ohne TAN (frmHinweis des Tickers).
        /// </summary>
        public bool AktualisiereKonto(int KontoID, mibelixKontoTyp Typ, HbSecModus SecModus)
        {
            if ((Typ & (mibelixKontoTyp.mibelixKontoNormal | mibelixKontoTyp.mibelixKontoGeldkarte | mibelixKontoTyp.mibelixKontoPayPal)) == 0)
                return false;
            if (SecModus == HbSecModus.PIN || SecModus == HbSecModus.PushTAN)
                return false;
            mAbruf.Add(KontoID);
            return true;
        }

        /// <summary>
        /// Fragt die bisherige und die neue PIN über clsPIN ab. Der Stand-in hat kein
        /// Sicherheitsmedium, dessen PIN sich ändern ließe: Ergebnis ist, ob beide eingegeben wurden.
        /// </summary>
        public bool ChangePIN(int BankID)
        {
            if (!LoginUser()) return false;
            foreach (clsBankDaten bank in LeseBanken(BankID))
            {
                clsPIN alt = new clsPIN(bank, false);
                alt.ShowDialog();
                if (!alt.Result()) return false;
                clsPIN neu = new clsPIN(bank, false);
                neu.ShowDialog();
                return neu.Result() && neu.PIN() != alt.PIN();
            }
            return false;
        }

        /// <summary>
        /// Läuft im BackgroundWorker von frmConnection; Modus send, sync, bankkeys, keysync oder
        /// protokoll. Banken hat für send die Banken mit Aufträgen, sonst wird die Bank BankID gelesen.
        /// </summary>
        public bool SendAsync(string Modus, clsBanken Banken, int Status, int BankID)
        {
            Banken.SendActive = true;
            mFrm.ShowProgress("Stand-in MibelixNet: es wird keine Bank kontaktiert.");
            if (!mAngemeldet)
            {
                mFrm.ShowProgress("Anmeldung fehlgeschlagen:" + mLoginLog);
                return false;
            }
            if (Modus != "send")
            {
                foreach (clsBankDaten bank in LeseBanken(BankID))
                    Banken.Add(bank);
            }
            if (Banken.Count == 0)
            {
                mFrm.ShowProgress(Modus == "send" ? "Keine Aufträge zu senden" : "Bank " + BankID.ToString() + " nicht gefunden");
                return Modus == "send";
            }
            bool bOk = true;
            foreach (clsBankDaten bank in Banken)
            {
                if (Banken.CancelSend)
                {
                    mFrm.ShowProgress("Abgebrochen");
                    return false;
                }
                mFrm.ShowStatus(bank.BankName);
                if (Modus == "send")
                {
                    if (bank.PIN.Length < 2)
                    {
                        mFrm.ShowProgress(bank.BankName + ": keine PIN, nichts gesendet");
                        bOk = false;
                    }
                    else
                    {
                        if (bank.AnzAuftr > 0)
                            mFrm.ShowProgress(bank.BankName + ": " + bank.AnzAuftr.ToString() + " Auftrag/Aufträge nicht gesendet");
                        foreach (KontoDaten k in bank.Konten)
                            if (mAbruf.Contains(k.KontoID))
                                mFrm.ShowProgress(k.ToString() + ": Saldo und Umsätze nicht abgerufen");
                    }
                }
                if (Modus == "bankkeys" || Modus == "keysync")
                    mFrm.ShowProgress(bank.BankName + ": Bankschlüssel nicht abgerufen");
                if (Modus == "sync" || Modus == "keysync")
                {
                    foreach (KontoDaten k in bank.Konten)
                        mFrm.ShowProgress("Konto " + k.KontoNummer + " " + k.KontoName + ": unverändert");
                }
                if (Modus == "protokoll")
                    mFrm.ShowProgress(bank.BankName + ": kein Kundenprotokoll abgerufen");
                Banken.Progress++;
                mFrm.ShowProgress(Banken.Progress * 100 / Banken.Count);
            }
            return bOk;
        }

        /// <summary>
        /// Anmeldung, dann das Fenster, das den Auftrag ausführt; eine fehlgeschlagene Anmeldung
        /// meldet SendAsync.
        /// </summary>
        private frmConnection Starte()
        {
            if (!mAngemeldet) LoginUser();
            mFrm = new frmConnection(Fertig);
            mFrm.Show();
            return mFrm;
        }

        /// <summary>
        /// Ob der Auftrag über die Daten des Benutzers laufen kann: Anmeldung und Bank (BankID 0:
        /// alle). Sonst meldet der Exit-Code den Fehler, wie frmConnection es tut.
        /// </summary>
        private bool Gefunden(int BankID)
        {
            if ((mAngemeldet || LoginUser()) && LeseBanken(BankID).Count > 0) return true;
            return Fehler();
        }

        private bool Fehler()
        {
            Environment.ExitCode = 1;
            return false;
        }

        private void Fertig(bool Success)
        {
            if (SendFinished != null) SendFinished(Success);
        }

        private bool Senden(int Status, bool bExit)
        {
            clsBanken banken = new clsBanken();
            if (mAngemeldet || LoginUser())
            {
                foreach (clsBankDaten bank in LeseBanken(0))
                {
                    List<int> auftraege = Auftraege(bank, Status);
                    bool bAbruf = false;
                    foreach (KontoDaten k in bank.Konten)
                        if (mAbruf.Contains(k.KontoID)) bAbruf = true;
                    if (auftraege.Count == 0 && !bAbruf) continue;
                    bank.Konten.AddAufträge(auftraege);
                    bank.AnzAuftr = auftraege.Count;
                    bank.PIN = SavePin.GetPin(bank.BankID);
                    if (bank.PIN.Length == 0)
                    {
                        // Im Ticker kann die PIN für die Laufzeit gespeichert werden.
                        clsPIN dlg = new clsPIN(bank, !bExit);
                        dlg.ShowDialog();
                        bank.PIN = dlg.PIN();
                    }
                    banken.Add(bank);
                }
            }
            if (bExit)
                Starte().DoSend(this, banken, Status);
            else
                Starte().DoSend(this, banken, Status, true);
            return true;
        }

        /// <summary>
        /// Banken aus BankDaten (BankID 0: alle) mit ihren Konten.
        /// </summary>
        private clsBanken LeseBanken(int BankID)
        {
            clsBanken banken = new clsBanken();
            clsKonten konten = new clsKonten(mDb, true, true);
            RecordSet rs = new RecordSet("SELECT * FROM BankDaten", mDb);
            while (!rs.EOF)
            {
                if (BankID == 0 || rs.GetLong("ID") == BankID)
                {
                    clsBankDaten bank = new clsBankDaten();
                    bank.BankID = rs.GetLong("ID");
                    bank.BankName = rs.GetValue("BankName");
                    bank.Modus = (HbSecModus)rs.GetLong("Sicherheitsmodus");
                    bank.Datei = rs.GetValue("MediumName");
                    if (bank.Modus == HbSecModus.DDV)
                        bank.Medium = clsBankDaten.eMedium.Chip;
                    else if (bank.Modus != HbSecModus.PIN && bank.Modus != HbSecModus.PushTAN && bank.Modus != HbSecModus.PayPal)
                        bank.Medium = clsBankDaten.eMedium.Disk;
                    foreach (KontoDaten k in konten)
                        if (k.BankID == bank.BankID) bank.Konten.Add(k);
                    banken.Add(bank);
                }
                rs.MoveNext();
            }
            rs.Close();
            return banken;
        }

        /// <summary>
        /// IDs der Aufträge mit diesem Status zu den Konten der Bank.
        /// </summary>
        private List<int> Auftraege(clsBankDaten Bank, int Status)
        {
            List<int> ids = new List<int>();
            SQLiteCommand cmd = new SQLiteCommand("SELECT ID, KontoID FROM Aufträge WHERE Status = @Status", mDb.consql);
            cmd.Parameters.AddWithValue("@Status", Status);
            using (SQLiteDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                    if (Bank.Konten.ItemById(Convert.ToInt32(r["KontoID"])) != null) ids.Add(Convert.ToInt32(r["ID"]));
            }
            return ids;
        }
    }
}
