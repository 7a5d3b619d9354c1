/*
 * Wraps a DaldaTra ActiveX object. login picks a license key by the component's major version and
 * signs in, and getKonten lists the accounts after a login. insert stores the entries in
 * ALFmain.umsatzlisteBackup and the balances in saldenImport, and the caller has to fill
 * saldenImport before saveSaldo runs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

namespace PriveRel.import {
    public class mibelixClass {

		  public DaldaTra.DaldaTra BanCoActiveX;

		  public List<saldoDaten> saldenImport;

		  public DaldaTra.clsSaldoDaten saldo;

		  public KontoListViewItem _konto;

		  public mibelixClass() {
				BanCoActiveX = new DaldaTra.DaldaTraClass();
		  }

		  /// <summary>
		  /// Chooses the key from the first character of Version: "7" selects the V7 key, and
		  /// anything else the V6 key. Returns true at once if already logged in. A failed login
		  /// shows the component's error text and returns false, as does any exception or a
		  /// rejected key.
		  /// </summary>
		  public bool login(int id, string usr, string pwd) {
				var loggedIn = false;
				try {
					 var alflicense = "LICENSE_KEY_V6";
					 switch (BanCoActiveX.Version.Substring(0, 1)) {
						  case "6":
								alflicense = "LICENSE_KEY_V6";
								break;
						  case "7":
								alflicense = "LICENSE_KEY_V7";
								break;
						  default:
								alflicense = "LICENSE_KEY_V6";
								break;
					 }
					 var setLicenseKey = BanCoActiveX.SetLicenseKey(ref alflicense);

					 if (setLicenseKey) {
						  // The credentials are stored in ALFmain before the login is tried.
						  ALFmain.MibelixUserName = usr;
						  ALFmain.MibelixPassword = pwd;
						  if (BanCoActiveX.User().IsLoggedIn())
						  {
								return true;
						  }

						  if (BanCoActiveX.User().Login(ref id, ref usr, ref pwd))
						  {
								loggedIn = BanCoActiveX.User().IsLoggedIn();
						  }
						  else
						  {
							  MessageBox.Show("BanCo-Error:\r\n" + BanCoActiveX.Error().Text());
						  }
					 }
				}
				catch (Exception e) {
					 MessageBox.Show(e.ToString());
					 loggedIn = false;
				}
			  return loggedIn;
		  }

		  public string getSaldoByKontoId(KontoListViewItem konto, int nAbrufType = 0)
		  {
			  return "";
		  }

		  public void insert()
		  {
			  // With pending entries, balances are saved only when the insert call returns false;
			  // without entries they are saved directly.
			  if (ALFmain.umsatzlisteBackup.Count > 0)
			  {
				  if (!insertUmsatzTab.insertMIBELIXUmsatzListToTabelle(ALFmain.umsatzlisteBackup))
				  {
					  saveSaldo();
				  }
			  }
			  else
			  {
				  saveSaldo();
			  }
		  }

		  public void saveSaldo()
		  {
			  foreach (var entry in saldenImport)
			  {
				  var parsed = DateTime.TryParseExact(entry.saldo.SaldoDatum.ToString() + " " + entry.saldo.SaldoZeit.ToString(), "yyyyMMdd Hmmss", null, DateTimeStyles.None, out var dat);
				  var ablagedatum = DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss");
				  var query = "use eazybusiness;"; //keep it 
				  // Same row layout as the other balance insert: apostrophes in the account number
				  // are doubled, and kUmsatz is set to the account's highest stored entry id for
				  // this kMandant.
				  query += "insert into dbo.belmefenZASalden (kMandant,nKontoID,nKontoIban,fSaldovalue,dSaldo,kUmsatz) values(" + PluginRunner.kMandant + ",'" + entry.konto.KontoId.ToString() + "','" + (entry.konto.KontoNummer + "").Replace("'", "''") + "','" + entry.saldo.Saldo.Wert + "',CONVERT(datetime,'" + ablagedatum + "',104),(SELECT TOP 1 kUmsatz FROM eazybusiness.dbo.belmefenZAUmsatz where kMandant = " + PluginRunner.kMandant + " AND nKontoID = " + entry.konto.KontoId.ToString() + "  order by kUmsatz desc ) )";
				  PluginRunner.tool.insertSQL(query, false, false);
			  }
		  }

		  /// <summary>
		  /// Logs in with id 0 and the mibelixCORE credentials. Returns an empty list if the login
		  /// fails, the read fails or there are no accounts; only the last case shows a message.
		  /// </summary>
		  public List<KontoListViewItem> getKonten() {
				var _konten = new List<KontoListViewItem>();
				if (login(0, mibelixCORE._mibelixUsr, mibelixCORE._mibelixPwd)) {
					 if (BanCoActiveX.Konten().Read()) {
						  if (BanCoActiveX.Konten().Count() == 0) {
								MessageBox.Show("keine Konten vorhanden");
						  } else
						  {
							  // The component's account collection is indexed from 1 to Count.
							  for (var m = 1; m < BanCoActiveX.Konten().Count() + 1; m++)
							  {
								  var k1 = new KontoListViewItem(BanCoActiveX.Konten().Item(m));
								  _konten.Add(k1);
							  }
						  }
					 }
				}
				return _konten;
		  }

		  public bool logout() {
				BanCoActiveX.User()
					.Logout();

			  return true;
		  }
	 }


    /// <summary>
    /// Pairs one balance with its account, as one entry of saldenImport.
    /// </summary>
    public class saldoDaten    {
        public DaldaTra.clsSaldoDaten saldo;
        public KontoListViewItem konto;
    }
}
