/*
 * Runs the ticker window against a fresh test database. Each test builds a TestDaten folder and
 * runs its body through Ui.Run, which executes it on the single STA thread that owns every window.
 * Run blocks until the body has finished and rethrows its exception. Only after that does the
 * using block dispose TestDaten and delete the folder. Oeffne writes the process-wide
 * Settings.Default before it creates the form. Private grids, fields and handlers of frmMain are
 * reached by reflection.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mibelix.Banco.Db;
using NorbeDex;
using Xunit;

namespace Mibelix.Client.Tests
{
    public class NorbeDexTests
    {
        /// <summary>
        /// Der Ticker ohne Hinweis beim Start, mit der Kontoauswahl "UserID:Konto:Konto:".
        /// </summary>
        private static frmMain Oeffne()
        {
            // Settings.Default is looked up by name in the form's assembly. Its indexer changes
            // the value for the whole process, so both values are set before frmMain is created
            // and shown.
            ApplicationSettingsBase s = (ApplicationSettingsBase)typeof(frmMain).Assembly
                .GetType("NorbeDex.Properties.Settings").GetProperty("Default").GetValue(null);
            s["ShowHinweis"] = false;
            // In the format named above, this selects accounts 1 and 3 for user 1, so Tagesgeld
            // (account 2) and account 4 never appear in grdKonten.
            s["Konten"] = new StringCollection { "1:1:3:" };
            frmMain frm = new frmMain();
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        private static DataGridView Grid(frmMain frm, string sName)
        {
            // GetField returns null for an unknown name, so a renamed designer field ends here in
            // a NullReferenceException rather than in a failed assertion.
            return (DataGridView)typeof(frmMain).GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
        }

        /// <summary>
        /// Der Ticker meldet den Benutzer an, liest die Konten und zeigt die Salden der gewählten
        /// Konten, mit Tausenderpunkten, negative rot.
        /// </summary>
        [Fact]
        public void FrmMain_ShowsBalancesOfSelectedAccounts()
        {
            using (TestDaten t = new TestDaten())
            {
                Ui.Run(() =>
                {
                    frmMain frm = Oeffne();
                    DataGridView grd = Grid(frm, "grdKonten");

                    // There is one row per selected account. The stored text 1234567,89 of account
                    // 1 gains thousands dots, and the -10,50 of account 3 keeps its sign and is
                    // shown in red.
                    Assert.Equal(2, grd.Rows.Count);
                    Assert.Equal("Giro", grd.Rows[0].Cells["KtoKonto"].Value);
                    Assert.Equal("1.234.567,89", grd.Rows[0].Cells["KtoSaldo"].Value);
                    Assert.Equal("PayPal", grd.Rows[1].Cells["KtoKonto"].Value);
                    Assert.Equal("-10,50", grd.Rows[1].Cells["KtoSaldo"].Value);
                    Assert.Equal(Color.Red, grd.Rows[1].Cells["KtoSaldo"].Style.ForeColor);
                    frm.Dispose();
                });
            }
        }

        /// <summary>
        /// Schlägt die Anmeldung beim fälligen Abruf fehl, wird der nächste erst nach dem
        /// Intervall versucht.
        /// </summary>
        [Fact]
        public void AbrufOhneAnmeldung_PlantDenNaechstenNachDemIntervall()
        {
            using (TestDaten t = new TestDaten())
            {
                Ui.Run(() =>
                {
                    frmMain frm = Oeffne();
                    FieldInfo naechster = typeof(frmMain).GetField("mNextAbruf", BindingFlags.Instance | BindingFlags.NonPublic);
                    // A due time one minute in the past makes the next tick treat the fetch as
                    // due.
                    naechster.SetValue(frm, System.DateTime.Now.AddMinutes(-1));
                    // die Datenbank des Benutzers ist nicht erreichbar
                    System.IO.File.Move(t.Db, t.Db + ".weg");

                    typeof(frmMain).GetMethod("timerAbruf_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { null, null });

                    // The rescheduled time must lie more than a minute ahead, so a failed login is
                    // not retried on the next tick. The moved file is deleted together with the
                    // folder when TestDaten is disposed.
                    Assert.True((System.DateTime)naechster.GetValue(frm) > System.DateTime.Now.AddMinutes(1));
                    frm.Dispose();
                });
            }
        }

        /// <summary>
        /// Details ein- und wieder ausblenden bringt das Fenster auf die Höhe zurück, die es ohne
        /// Details hatte.
        /// </summary>
        [Fact]
        public void DetailsAusblenden_GibtDieHoeheOhneDetailsZurueck()
        {
            using (TestDaten t = new TestDaten())
            {
                Ui.Run(() =>
                {
                    frmMain frm = Oeffne();
                    FieldInfo resize = typeof(frmMain).GetField("mResize", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Pumps messages in 5 ms steps while mResize is set, so each height change has
                    // finished before the next step; the loop has no time limit.
                    Action warte = () => { while ((bool)resize.GetValue(frm)) { Application.DoEvents(); Thread.Sleep(5); } };
                    // der Benutzer zieht das Fenster ohne Details höher
                    frm.Height = 320;

                    // Selecting a row shows the details. Hiding them must restore the 320 set
                    // before, not the designer height.
                    Grid(frm, "grdKonten").Rows[0].Selected = true;
                    warte();
                    typeof(frmMain).GetMethod("lblDetails_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { null, null });
                    warte();

                    Assert.Equal(320, frm.Height);
                    frm.Dispose();
                });
            }
        }

        /// <summary>
        /// Ein markiertes Konto zeigt seine ungebuchten Umsätze, dann höchstens die 10 letzten
        /// gebuchten, den neuesten zuletzt; mit weniger Buchungen nur diese.
        /// </summary>
        [Fact]
        public void SelectedAccount_ShowsPendingThenLastTenBookings()
        {
            using (TestDaten t = new TestDaten())
            {
                Connection c = new Connection(t.Db, "");
                // Account 1 gets one pending entry. In the loop, i from 1 to 12 books to account 1
                // and i = 13 and 14 to account 3, with BuchungsID 001 to 014 and the day of the
                // month equal to i, so a higher i is newer.
                c.Execute("INSERT INTO OffeneUmsätze (KontoID, Typ, Betrag, BuchungsDatum, Vwz) VALUES (1, 1, '-5,00', '20240320', 'vorgemerkt')");
                SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Umsätze (KontoID, Betrag, VWZ, BuchungsID, BuchungsDatum, SaldoNach) " +
                    "VALUES (@Konto, '1,00', @Vwz, @Id, @Datum, '')", c.consql);
                for (int i = 1; i <= 14; i++)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@Konto", i <= 12 ? 1 : 3);
                    cmd.Parameters.AddWithValue("@Vwz", "Buchung " + i);
                    cmd.Parameters.AddWithValue("@Id", i.ToString("D3"));
                    cmd.Parameters.AddWithValue("@Datum", "202403" + i.ToString("D2"));
                    cmd.ExecuteNonQuery();
                }
                c.Close();

                Ui.Run(() =>
                {
                    CultureInfo kultur = Thread.CurrentThread.CurrentCulture;
                    // The form's formatting and parsing run under German culture here. The finally
                    // block restores the previous culture because this thread also runs the other
                    // tests.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    try
                    {
                        frmMain frm = Oeffne();
                        DataGridView konten = Grid(frm, "grdKonten");
                        DataGridView ums = Grid(frm, "grdUms");

                        konten.Rows[0].Selected = true;
                        // Worked count: 1 pending row plus the last 10 of the 12 booked ones (i =
                        // 3 to 12) gives 11 rows. The pending row comes first, with ungebucht in
                        // place of a balance, and Buchung 12 comes last.
                        Assert.Equal(11, ums.Rows.Count);
                        Assert.Equal("vorgemerkt", ums.Rows[0].Cells["UmsText"].Value);
                        Assert.Equal("ungebucht", ums.Rows[0].Cells["UmsSaldo"].Value);
                        Assert.Equal("Buchung 3", ums.Rows[1].Cells["UmsText"].Value);
                        Assert.Equal("Buchung 12", ums.Rows[10].Cells["UmsText"].Value);
                        Assert.Equal(new System.DateTime(2024, 3, 12), ums.Rows[10].Cells["UmsDatum"].Value);

                        konten.Rows[1].Selected = true;
                        // Account 3 has only two booked entries, so both are shown, older first.
                        Assert.Equal(2, ums.Rows.Count);
                        Assert.Equal("Buchung 13", ums.Rows[0].Cells["UmsText"].Value);
                        Assert.Equal("Buchung 14", ums.Rows[1].Cells["UmsText"].Value);
                        frm.Dispose();
                    }
                    finally
                    {
                        Thread.CurrentThread.CurrentCulture = kultur;
                    }
                });
            }
        }
    }
}
