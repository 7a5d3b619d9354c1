namespace Mibelix.Banco.Comm {
	using Mibelix.Banco.Db;

	/// <summary>
	/// The acstReg values take the numbers of mibelixCommRegVersion (10 to 35), so they never clash
	/// with 0 to 4 and a registration version casts straight to a state.
	/// </summary>
	public enum mibelixCommState {
		acstNotStarted			= 0,
		acstTestStarted			= 1,
		acstTestOver			= 2,
		acstpayed				= 3,
		acstBlocked				= 4,
		acstRegBasis			= (int)mibelixCommRegVersion.acregBasis,
		acstRegEasy				= (int)mibelixCommRegVersion.acregEasy,
		acstRegSpezial			= (int)mibelixCommRegVersion.acregSpezial,
		acstRegProfi			= (int)mibelixCommRegVersion.acregProfi,
		acstRegBusinessUSB		= (int)mibelixCommRegVersion.acregBusinessUSB,
		acstRegBusiness			= (int)mibelixCommRegVersion.acregBusiness
	}

	public enum mibelixCommVersion {
		acvTestEndKunde			= 0,
		acvTestBankKunde		= 1
	}

	/// <summary>
	/// acregBlocked (9999) has no matching mibelixCommState value; numbers read from the file are
	/// cast without a check.
	/// </summary>
	public enum mibelixCommRegVersion {
		acregNotRegistered		= 0,
		acregBasis				= 10,
		acregEasy				= 15,
		acregSpezial			= 20,
		acregProfi				= 30,
		acregBusinessUSB		= 32,
		acregBusiness			= 35,
		acregBlocked			= 9999
	}
	/// <summary>
	/// The codes have gaps; acerrSuccess (10) is not the same as acerrNoError (0).
	/// </summary>
	public enum mibelixCommFehler {
		acerrNoError			= 0,
		acerrNoConnection		= 1,
		acerrOther				= 2,
		acerrNoBankLicence		= 3,
		acerrNotRegistered		= 4,
		acerrKundeNotFound		= 5,
		acerrKundeExists		= 6,
		acerrNotPayed			= 7,
		acerrDisconnect			= 8,
		acerrSuccess			= 10,	// Weil man die immer braucht
		acerrKundeOldVersion	= 20,
		acerrCritical			= 999,
		acerrKundeNichtFreigeschaltet = 9041

	}

	public enum mibelixCommResult {
		Undefined,
		Success,
		Error,
		OK = Success			// Name in 040
	}

	public enum mibelixCommKennungen {
		AIDAT,
		AIDSG,
		AIERR,
		AIPIC,
		AIRMG,
		AKDAT,
		AKDSG,
		AKPIC,
		AKSPT
	}

	/// <summary>
	/// Values are implicit, so inserting a member shifts the number of every later one.
	/// </summary>
	public enum mibelixCommModus {
		None,
		SendUserData,		// MIBELIX_KD_DAT
		GetNew,				// MIBELIX_REQU_DS
		GetFile,			// MIBELIX_REQU_FILE
		GetDate,			// MIBELIX_REQU_DAT
		CheckUser,			// MIBELIX_REQ_INIT
		Pay,				// MIBELIX_BUY_FREIGABE
		CheckNew,			// MIBELIX_REQU_NEW
		ChangeUser,			// not used
		PayData,			// MIBELIX_KD_DAT + MIBELIX_KD_SPTAT
		RegData,			// wird bei Registrierung gefüllt
		PayCheck,			// MIBELIX_REQ_INIT + Auftragsdaten an SupportCenter
		WDT,				// MIBELIX_PIC_REQU + 0x03 - Request Datei AIRMG8.WDT
		WPK,				// MIBELIX_PIC_REQU + 0x01
		NewWPK,				// MIBELIX_PIC_REQU + 0x02
		TGA,				// MIBELIX_PIC_REQU + 0x04
		FGA,				// MIBELIX_KAT_REQU
		GetAllWPK,			// MIBELIX_SUP_REQU + 0x03
		SendLog,			// MIBELIX_SUP_REQU + 0x04
		PWD,				// MIBELIX_SUP_REQU + 0x06
		PIC,				// MIBELIX_PIC_REQU + 0x08
		KAT,				// MIBELIX_KAT_REQU + 0x08
		TST,				// Für den Test
		Support,			// MIBELIX_REQU_SUPPORT
		DSG,				// Vorgang DSG
		PicItRead = PIC,	// Namen der Aufrufer (040, 001)
		DsgStatus = DSG
	}

	public enum mibelixCommDSG {
		CheckState,			// MIBELIX_KD_DAT + MIBELIX_KD_SPTAT
		Zustimmung,
		Widerruf,
		Status = CheckState,	// Namen in 001
		Grant = Zustimmung,
		Revoke = Widerruf
	}
}
