/*
 * Holds the customer's and licence's data in plain fields and pass-through properties with no
 * checks, while the communication code reads BLZ, KundenNr, Vorname, Nachname, EMail and
 * NotFirstUse from it to build requests. Members marked internal are visible only inside this
 * assembly.
 */
namespace Mibelix.Banco.Comm
{
	public class UserDaten
	{
		/// <summary>
		/// OldRegVer, OldVerNr and IsRestartTest are public fields with no property wrapper, so
		/// callers write them directly.
		/// </summary>
		public mibelixCommRegVersion OldRegVer;
		public long OldVerNr;
		public bool IsRestartTest;
		/// <summary>
		/// BLZ is a bare public field and is sent as the first field of the AKDAT, AKSPT and AKDSG
		/// requests.
		/// </summary>
		public string BLZ;
		private string mVerNr;
		private string mZusBLZ;
		private string mSysChgDatum;
		private string mAnrede;
		private string mVorname;
		private string mNachname;
		private string mStrasse;
		private string mPLZ;
		private string mOrt;
		private string mEMail;
		private string mBankName;
		/// <summary>
		/// Tries and DateiNr are stored as long and start at 0 until set.
		/// </summary>
		private long mTries;
		private long mDateiNr;
		private string mKundenNr;
		private string mZahlKonto;
		private string mZahlBLZ;
		private string mCheckDatum;
		private string mSperrInfo;
		private string mEinmalKey;
		private bool mNetzwerk;
		/// <summary>
		/// NotFirstUse is a string, not a bool, and is concatenated as-is into the AKDAT request,
		/// so a null value adds nothing between its colons.
		/// </summary>
		private string mNotFirstUse;
		private bool mTestVerChange;
		private string mLicenseFileId;
		private long mLicFileVer;
		private string mGutschein;
		private string mPayData;
		/// <summary>
		/// The registration and restart versions can only be read and set from inside this
		/// assembly.
		/// </summary>
		private mibelixCommRegVersion mRegVer;
		private mibelixCommRegVersion mRestartVer;
		/// <summary>
		/// AnzLiz is an int and starts at 0 until set.
		/// </summary>
		private int mAnzLiz;
		private string mStartDatum;
		private string mLastDatum;
		private string mZahlDatum;
		private string mSysInfo;
		private string mBasisKonto;
		private string mRestartDatum;
		public string Anrede
		{
			get
			{
				return this.mAnrede;
			}
			set
			{
				this.mAnrede = value;
			}
		}
		
		public string Vorname
		{
			get
			{
				return this.mVorname;
			}
			set
			{
				this.mVorname = value;
			}
		}
		
		public string Nachname
		{
			get
			{
				return this.mNachname;
			}
			set
			{
				this.mNachname = value;
			}
		}
		
		public string Strasse
		{
			get
			{
				return this.mStrasse;
			}
			set
			{
				this.mStrasse = value;
			}
		}
		
		public string PLZ
		{
			get
			{
				return this.mPLZ;
			}
			set
			{
				this.mPLZ = value;
			}
		}
		
		public string Ort
		{
			get
			{
				return this.mOrt;
			}
			set
			{
				this.mOrt = value;
			}
		}
		
		public string EMail
		{
			get
			{
				return this.mEMail;
			}
			set
			{
				this.mEMail = value;
			}
		}
		
		public string BankName
		{
			get
			{
				return this.mBankName;
			}
			set
			{
				this.mBankName = value;
			}
		}
		
		public long Tries
		{
			get
			{
				return this.mTries;
			}
			set
			{
				this.mTries = value;
			}
		}
		
		public long DateiNr
		{
			get
			{
				return this.mDateiNr;
			}
			set
			{
				this.mDateiNr = value;
			}
		}
		
		public string KundenNr
		{
			get
			{
				return this.mKundenNr;
			}
			set
			{
				this.mKundenNr = value;
			}
		}
		
		public string ZahlKonto
		{
			get
			{
				return this.mZahlKonto;
			}
			set
			{
				this.mZahlKonto = value;
			}
		}
		
		public string ZahlBLZ
		{
			get
			{
				return this.mZahlBLZ;
			}
			set
			{
				this.mZahlBLZ = value;
			}
		}
		
		public string CheckDatum
		{
			get
			{
				return this.mCheckDatum;
			}
			set
			{
				this.mCheckDatum = value;
			}
		}
		
		public string SperrInfo
		{
			get
			{
				return this.mSperrInfo;
			}
			set
			{
				this.mSperrInfo = value;
			}
		}
		
		public string EinmalKey
		{
			get
			{
				return this.mEinmalKey;
			}
			set
			{
				this.mEinmalKey = value;
			}
		}
		
		public bool Netzwerk
		{
			get
			{
				return this.mNetzwerk;
			}
			set
			{
				this.mNetzwerk = value;
			}
		}
		
		public string NotFirstUse
		{
			get
			{
				return this.mNotFirstUse;
			}
			set
			{
				this.mNotFirstUse = value;
			}
		}
		
		public bool TestVerChange
		{
			get
			{
				return this.mTestVerChange;
			}
			set
			{
				this.mTestVerChange = value;
			}
		}
		
		public string LicenseFileId
		{
			get
			{
				return this.mLicenseFileId;
			}
			set
			{
				this.mLicenseFileId = value;
			}
		}
		
		public long LicFileVer
		{
			get
			{
				return this.mLicFileVer;
			}
			set
			{
				this.mLicFileVer = value;
			}
		}
		
		public string Gutschein
		{
			get
			{
				return this.mGutschein;
			}
			set
			{
				this.mGutschein = value;
			}
		}
		
		public string PayData
		{
			get
			{
				return this.mPayData;
			}
			set
			{
				this.mPayData = value;
			}
		}
		
		internal mibelixCommRegVersion RegVer
		{
			get
			{
				return this.mRegVer;
			}
			set
			{
				this.mRegVer = value;
			}
		}
		
		internal mibelixCommRegVersion RestartVer
		{
			get
			{
				return this.mRestartVer;
			}
			set
			{
				this.mRestartVer = value;
			}
		}
		
		internal int AnzLiz
		{
			get
			{
				return this.mAnzLiz;
			}
			set
			{
				this.mAnzLiz = value;
			}
		}
		
		internal string StartDatum
		{
			get
			{
				return this.mStartDatum;
			}
			set
			{
				this.mStartDatum = value;
			}
		}
		
		internal string LastDatum
		{
			get
			{
				return this.mLastDatum;
			}
			set
			{
				this.mLastDatum = value;
			}
		}
		
		internal string ZahlDatum
		{
			get
			{
				return this.mZahlDatum;
			}
			set
			{
				this.mZahlDatum = value;
			}
		}
		
		internal string SysInfo
		{
			get
			{
				return this.mSysInfo;
			}
			set
			{
				this.mSysInfo = value;
			}
		}
		

		internal string BasisKonto
		{
			get
			{
				return this.mBasisKonto;
			}
			set
			{
				this.mBasisKonto = value;
			}
		}
		
		internal string RestartDatum
		{
			get
			{
				return this.mRestartDatum;
			}
			set
			{
				this.mRestartDatum = value;
			}
		}

        /// <summary>
        /// The constructor sets nothing, so every string starts null, every number 0, every bool
        /// false and each enum field at its zero value.
        /// </summary>
        public UserDaten()
        {
        }
	}
}
