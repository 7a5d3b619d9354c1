/*
 * Reads the license data file and copies its fields into the UserDaten object passed to the
 * constructor, which loads it at once through LadeUser. LadeLizenzDatei gets the file content: it
 * first copies the file from the home path into the license path if needed, and it reports a
 * missing file through CommError and SperrInfo by returning empty text. LadeUser then splits that
 * text at null characters and maps each position constant to a user field, turning numeric fields
 * into numbers with GetInt.
 */
namespace Mibelix.Banco.Comm {
	using Mibelix.Banco.Option;
	using Mibelix.Banco.Db;
	using System.IO;
	using MibelixConvert7;
	using System;

	/// <summary>
	/// Stellt die Aufrufe der LizenzDatei zur Verfügung. 
	/// </summary>
	internal class LicFile {

		#region Const
		private const string LIZ_DATEI = "BanCo7.dat";

		/// <summary>
		/// Zero-based indices of the null-separated fields in the file content; LadeUser reads up
		/// to POS_BASISKONTO, so the content needs at least 29 fields or an index exception
		/// follows.
		/// </summary>
		private const int POS_LIZ_ID = 0;
		private const int POS_BLZ = 1;
		private const int POS_ZUSBLZs = 2;
		private const int POS_BANK = 3;
		private const int POS_VERSION = 4;
		private const int POS_SYSINFO = 5;
		private const int POS_NETZWERK = 6;
		private const int POS_ANZLIZ = 7;
		private const int POS_CODE = 8;
		private const int POS_VERNR = 9;
		private const int POS_REGVER = 10;
		private const int POS_DATEINR = 11;
		private const int POS_KUNDENNR = 12;
		private const int POS_VORNAME = 13;
		private const int POS_NACHNAME = 14;
		private const int POS_EMAIL = 15;
		private const int POS_STRASSE = 16;
		private const int POS_PLZ = 17;
		private const int POS_ORT = 18;
		private const int POS_ANREDE = 19;
		private const int POS_STARTDATUM = 20;
		private const int POS_LASTDATUM = 21;
		private const int POS_ZAHLDATUM = 22;
		private const int POS_ZAHLKONTO = 23;
		private const int POS_ZAHLBLZ = 24;
		private const int POS_CHECKDATUM = 25;
		private const int POS_TRIES = 26;
		private const int POS_SPERRINFO = 27;
		private const int POS_BASISKONTO = 28;
		private const int POS_NOTFIRSTUSE = 29;
		private const int POS_TESTSTATE = 30;
		private const int POS_TESTCHANGE = 31;
		private const int POS_LOGFILE = 32;
		private const int POS_RESTARTDAT = 33;
		private const int POS_SYSCHGDAT = 34;
		private const int POS_OLDREGVER = 35;
		private const int POS_PAYDATA = 36;
		private const int POS_RESTARTVER = 37;
		private const int POS_OLDVERNR = 38;
		private const int POS_MODULE = 39;
		private const int POS_MODULTEST_1 = 40;
		private const int POS_LAST = 41;
		#endregion Const

		#region Initialisierung, Klassenstart
		Mibelix.Banco.Comm.UserDaten mUser;

		mibelixCommVersion mVersion;

		public LicFile( Mibelix.Banco.Comm.UserDaten user ) {
			mUser = user;
			LadeUser();
		}
		#endregion

		#region Private
		/// <summary>
		/// Starts as blocked and is set to blocked again on every load; nothing shown here sets
		/// another state.
		/// </summary>
		mibelixCommState mState = mibelixCommState.acstBlocked;

		#endregion Private

		bool bf;
		public bool UserLoaded {
			get { return bf; }
			set { bf = value; }
		}
		bool bg;
		public bool Registered {
			get { return bg; }
			set { bg = value; }
		}

		/// <summary>
		/// Lädt die Daten aus der UserLizenzDatei
		/// </summary>
		/// <returns></returns>
		public bool LadeUser() {
			// Loading is skipped once UserLoaded is true, which only LadeLizenzDatei sets, and
			// only when copying the file fails.
			if( !UserLoaded ) {
				mState = mibelixCommState.acstBlocked;
				string Res = LadeLizenzDatei();
				// Logs only the first 30 characters of the content, with POS_TESTSTATE used as a
				// length, or the whole string when it is shorter or null.
				Log.DoLog( Res != null && Res.Length >= POS_TESTSTATE ? Res.Substring(0,POS_TESTSTATE) : Res );
				if( string.IsNullOrWhiteSpace( Res ) ) {
				}
				else {
					this.Registered = false;
					string[] Temp = Res.Split('\0');
					mUser.LicenseFileId = Temp[POS_LIZ_ID];
					// The first field may carry a version after ';': for "ID;3" xP is 2 and
					// LicFileVer becomes 3, and int.Parse throws if the suffix is not numeric. A
					// ';' at position 0 gives xP 0 and counts as no version.
					int xP = mUser.LicenseFileId.IndexOf(';');
					if( xP > 0 ) {
						mUser.LicFileVer = int.Parse( mUser.LicenseFileId.Substring(xP+1) );
						mUser.LicenseFileId = mUser.LicenseFileId.Substring(0,xP-1);
					}
					else
						mUser.LicFileVer = 0;
					mUser.BLZ				= Temp[POS_BLZ];
					mUser.BankName			= Temp[POS_BANK];
					// GetInt turns empty or non-numeric fields into 0 before the enum casts.
					mVersion				= (mibelixCommVersion)GetInt( Temp[POS_VERSION] );
					mUser.DateiNr			= GetInt( Temp[POS_DATEINR] );
					mUser.KundenNr			= Temp[POS_KUNDENNR];
					mUser.Vorname			= Temp[POS_VORNAME];
					mUser.Nachname			= Temp[POS_NACHNAME];
					mUser.Strasse			= Temp[POS_STRASSE];
					mUser.PLZ				= Temp[POS_PLZ];
					mUser.Ort				= Temp[POS_ORT];
					mUser.EMail				= Temp[POS_EMAIL];
					mUser.Anrede			= Temp[POS_ANREDE];
					mUser.AnzLiz			= GetInt( Temp[POS_ANZLIZ] );
					mUser.ZahlDatum			= Temp[POS_ZAHLDATUM];
					mUser.ZahlBLZ			= Temp[POS_ZAHLBLZ];
					mUser.ZahlKonto			= Temp[POS_ZAHLKONTO];
					mUser.CheckDatum		= Temp[POS_CHECKDATUM];
					mUser.SysInfo			= Temp[POS_SYSINFO];
					mUser.BasisKonto		= Temp[POS_BASISKONTO];
					mUser.RegVer			= (mibelixCommRegVersion)GetInt( Temp[POS_REGVER]);
				}
			}
			// Returns true in every case, so callers learn of failures only through CommError and
			// SperrInfo.
			return true;
		}
		
		/// <summary>
		/// Lädt die LizenzDatei und gibt den Inhalt als String zurück
		/// </summary>
		/// <returns></returns>
		private string LadeLizenzDatei() {
			string Res;
			// The setting and the file name are joined directly, so the configured path must
			// already end with a separator.
			string filename = MibelixOption.GetSetting(MibelixOption.mibelixSettings.alfopLizenzPath) + LIZ_DATEI;
			if( !File.Exists(filename) ) {
				// Banco7.dat schon im Dokumentenverzeichnis vorhanden?
				// Wenn nicht aus ProgramData kopieren
				if( File.Exists( MibelixOption.GetSetting(MibelixOption.mibelixSettings.alfopHomePath)+LIZ_DATEI ) ) {
					File.Copy( MibelixOption.GetSetting(MibelixOption.mibelixSettings.alfopHomePath)+LIZ_DATEI, filename );
					if( !File.Exists( filename ) ) {
						this.mUser.SperrInfo = "Lizenz-Datei konnte nicht angelegt werden.";
						CommError.Text		 = "Lizenz-Datei konnte nicht angelegt werden.";
						CommError.Code		 = mibelixCommFehler.acerrCritical;
						this.UserLoaded		 = true;
						return "";
					}
				}
			}
			// Also reached when neither location has the file; the empty result makes LadeUser
			// skip parsing the fields.
			if( !File.Exists( filename ) ) {
				this.mUser.SperrInfo = "Lizenz-Datei nicht gefunden!";
				CommError.Text		 = "Lizenz-Datei nicht gefunden!";
				CommError.Code		 = mibelixCommFehler.acerrCritical;
				return "";
			}
			MibelixConvert7.MibelixConvert Z = new MibelixConvert();
			// The text returned here is the null-separated field string that LadeUser splits.
			Res = Z.ConvertEbics( 612746, ref filename, true );
			return Res;
		}

		private int GetInt( string s ) {
			int I = 0;
			int.TryParse( s,out I );
			return I;
		}
	}
}
