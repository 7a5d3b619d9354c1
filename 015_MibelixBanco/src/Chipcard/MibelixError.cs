using System;
using System.Windows;


namespace Mibelix.Banco.Chipcard
{
    /// <summary>
    /// Static holder for the last error code and message of the card layer. Every check method
    /// overwrites both fields, so read them right after the call that set them.
    /// </summary>
    class MibelixError
    {
        /// <summary>
        /// Last message text. WriteErrorText and RetrieveCTAPIErrorText can leave it null, and on
        /// success it is "" or " " depending on which check ran.
        /// </summary>
        public static string gsErrorText;
        /// <summary>
        /// Last error number. It is 0 on success, otherwise one of the int constants below, mostly
        /// CT_ALGEMEINFEHLER (9999).
        /// </summary>
        public static int giErrorcode;
        /// <summary>
        /// WriteErrorText turns the member names into user messages: '_' becomes a space and 'X'
        /// becomes '.'. Renaming a member therefore changes the shown text, and a capital X may
        /// only stand for a sentence break. For example, Karte_ist_vollX_Es_kann... becomes "Karte
        /// ist voll. Es kann...".
        /// </summary>
        public enum eVersionErrors
        {
            No_Error = 0,
            GetKey_aufgerufen_vor_Kartenleser_Initialisierung = 1004,
            Konnte_Kartenleser_nicht_schliessen = 1005,
            Konnte_Kartenleser_an_Port1_bis_Port4_nicht_finden = 1006,
            Konnte_Kartenleser_nicht_initialisieren = 1007,
            Kein_Standard_Treiber_in_BanCoAllXini_definiertX_Kartenleser_noch_nicht_installiert = 1009,
            Konnte_CT_init_von_ctapi_nicht_einbinden = 1100,
            Konnte_CT_data_von_ctapi_nicht_einbinden = 1101,
            Konnte_CT_close_von_ctapi_nicht_einbinden = 1102,
            Konnte_die_Kartenlesertreiber_nicht_finden = 1103,
            Die_CID_hat_die_falsche_Länge_für_diese_Software_Version = 1500,
            Die_Karte_ist_mit_der_falschen_Währung_beschrieben = 1501,
            Konnte_Chipkarten_Information_CID_nicht_lesen = 1502,
            Das_Gültikeitsdatum_der_Karte_ist_abgelaufen = 1503,
            Karte_im_Lesegerät_ist_keine_HBCI_Chipkarte = 1504,
            Sie_haben_die_falsche_Chipkarte_eingelegt = 1505,
            Eine_PIN_ist_hier_erforderlich = 2000,
            Die_PIN_hat_eine_falsche_Länge = 2001,
            DDV_Verfahren_unterstützt_keine_PIN_Änderungen = 2020,
            Konnte_die_PIN_nicht_ändernX_Die_alte_PIN_ist_weiterhin_gültig = 2021,
            Konnte_Benutzerdaten_nicht_lesen = 2500,
            Benutzer_Nummer_fehlt = 2501,
            Angegebener_Benutzer_existiert_nicht = 2502,
            Karte_ist_vollX_Es_kann_kein_neuer_Kunde_angelegt_werden = 2503,
            Konnte_freien_Speicher_für_Benutzer_nicht_finden = 2504,
            Der_eingeloggte_Benutzer_kann_nicht_gelöscht_werden = 2505,
            Keine_gespeicherten_BenutzerX_Bitte_beschreiben_Sie_Ihre_Chipkarte = 2506,
            Öffentliche_Schlüssel_für_DDV_angefordert = 3000,
            Falscher_Schlüsseltyp_von_der_Funktion_angefordert = 3001,
            Konnte_Schlüssel_Information_nicht_finden = 3002,
            Konnte_Schlüssel_nicht_authentifizieren = 3003,
            Konnte_Schlüssel_nicht_selektieren = 3004,
            Konnte_Schlüssel_nicht_dechiffrieren = 3005,
            Konnte_EF_IPF_nicht_selektieren = 3006,
            Konnte_Schlüsselstelle_nicht_finden = 3007,
            Konnte_selektierten_Schlüssel_nicht_lesen = 3008,
            Schlüssel_ist_inaktiv = 3009,
            Schlüsseländerungen_bei_DDV_Verfahren_sind_nicht_möglich = 3010,
            Konnte_Schlüssellog_nicht_aktualisieren = 3011,
            Konnte_Schlüssel_nicht_aktualisieren = 3012,
            Konnte_Benutzerzahl_nicht_aktualisieren = 3013,
            Die_Signatur_ID_hat_den_maximalen_Wert_erreichtX_Sie_müssen_eine_neue_Chipkarte_beantragen = 3014,
            Zertifikat_für_DDV_Karten_nicht_möglich = 3040,
            Konnte_Zertifikat_nicht_finden = 3041,
            Konnte_Zertifikat_nicht_lesen = 3042,
            /// <summary>
            /// Member order does not matter: Enum.GetName looks up by value, so 3101 listed before
            /// 3100 gives the same result.
            /// </summary>
            Konnte_Hashwert_an_die_Chipkarte_nicht_übergeben = 3101,
            Konnte_CBC_MAC_nicht_berechnen = 3100,
            Konnte_die_Sequenznummer_nicht_lesen = 3200,
            Konnte_Sequenzzähler_nicht_inkrementieren = 3201,
            Konnte_Zufahlszahl_nicht_generieren = 3300,
            Konnte_Zufahlszahl_nicht_chiffrieren = 3301,
            Konnte_den_angegebenen_Ladevorgang_nicht_finden = 5000,
            Konnte_den_angegebenen_Buchungsvorgang_nicht_finden = 5001,
        }

        /// <summary>
        /// Codes in the 1000 range concern the card terminal. 1004 to 1007 and 1009 have matching
        /// texts in eVersionErrors, while 1000 to 1003 and 1008 do not.
        /// </summary>
        public static int CT_EMPTY = 1000;
        public static int CT_NORESET = 1001;
        public static int CT_BREAK = 1002;
        public static int CT_NOTIMER = 1003;
        public static int CT_NOTINITIALISED = 1004;
        public static int CT_COULDNOTCLOSE = 1005;
        public static int CT_NOCT = 1006;
        public static int CT_COULDNOTINIT = 1007;
        public static int CT_NOCOMMAND = 1008;
        public static int CT_NOTINSTALLED = 1009;

        /// <summary>
        /// Failures to bind or find the CT-API driver functions. The values match the 1100 to 1103
        /// members of eVersionErrors.
        /// </summary>
        public static int DLL_CTINIT = 1100;
        public static int DLL_CTDATA = 1101;
        public static int DLL_CTCLOSE = 1102;
        public static int DLL_NODLL = 1103;

        /// <summary>
        /// Card identity and state errors. 1506 to 1508 and CARD_BLOCKED (2025) have no text in
        /// eVersionErrors.
        /// </summary>
        public static int CID_WRONG_LENGTH = 1500;
        public static int CID_WRONG_CURRENCY = 1501;
        public static int NO_CID = 1502;
        public static int CARD_EXPIRED = 1503;
        public static int CARD_NOTHBCI = 1504;
        public static int CARD_CHANGED = 1505;
        public static int CARD_WRONGTYPE = 1506;
        public static int CARD_UNKNOWNTYPE = 1507;
        public static int CARD_INUSE = 1508;
        public static int CARD_BLOCKED = 2025;

        /// <summary>
        /// The PIN_WRONG_n values are what CheckResponse reports for wrong-PIN answers, chosen by
        /// the retries left.
        /// </summary>
        public static int PIN_MISSING = 2000;
        public static int PIN_WRONGLENGTH = 2001;
        public static int PIN_FBZ_0 = 2002;
        public static int PIN_WRONG_0 = 2010;
        public static int PIN_WRONG_1 = 2011;
        public static int PIN_WRONG_2 = 2012;
        public static int PIN_NOCHANGE_DDV = 2020;
        public static int PIN_NOCHANGE = 2021;
        public static int PIN_TRANSPORT = 2022;

        public static int USER_NODATA = 2500;
        public static int USER_NONUMBER = 2501;
        public static int USER_NOTFOUND = 2502;
        public static int USER_MAXUSER = 2503;
        public static int USER_NEXTFREEUSER = 2504;
        public static int USER_CANNOTDELETECURUSER = 2505;
        public static int USER_NOUSERONCARD = 2506;

        public static int KEY_NOPK_DDV = 3000;
        public static int KEY_WRONGTYPE = 3001;
        public static int KEY_NOLOG = 3002;
        public static int KEY_AUTHENTICATE = 3003;
        public static int KEY_COULDNOTSELECT = 3004;
        public static int KEY_DECRYPTERROR = 3005;
        public static int KEY_FILEREADERROR = 3006;
        public static int KEY_LOCATION = 3007;
        public static int KEY_COULDNOTREAD = 3008;
        public static int KEY_INACTIVE = 3009;
        public static int KEY_NOCHANGEDDV = 3010;
        public static int KEY_LOGUPDATEERROR = 3011;
        public static int KEY_UPDATEERROR = 3012;
        public static int KEY_UPDATEUSERERROR = 3013;
        public static int KEY_MAXSEQUENCE = 3014;

        public static int CERT_NOTFORDDV = 3040;
        public static int CERT_CANNOTSELECT = 3041;
        public static int CERT_CANNOTREAD = 3042;

        public static int MAC_ERROR = 3100;
        public static int HASH_ERROR = 3101;

        public static int SEQ_COULDNOTREAD = 3200;
        public static int SEQ_COULDNOTUPDATE = 3201;

        public static int RANDOMNUMBER = 3300;
        public static int RANDOMNUMBER_CODE = 3301;

        public static int GK_LOGRECORDNOTFOUND = 5000;
        public static int GK_BOOKINGRECORDNOTFOUND = 5001;

        /// <summary>
        /// Catch-all number. CheckResponse presets it before decoding, so every status word without
        /// its own mapping ends up as 9999.
        /// </summary>
        public static int CT_ALGEMEINFEHLER = 9999;

        public const uint ERROR_BROKEN_PIPE = 109;

        /// <summary>
        /// RetrieveCTAPIErrorText uses the names directly as message text, with underscores kept.
        /// The values are the negative return codes of the CT-API calls.
        /// </summary>
        public enum eCTAPIErrors
        {
            OK = 0,
            Ungültiger_Parameter_oder_Wert = -1,
            CT_Fehler = -8,
            Nicht_behebbarer_Übertragungsfehler = -10,
            Speicherzuordnungsfehler_im_HTSI = -11,
            Funktionsabbruch_durch_Host_Betriebssystem = -127,
            Host_Transport_Service_Interface_Fehler = -128,
            Unbekannter_Rückgabewert = -130
        }
        public const uint SCARD_S_SUCCESS = 0x00000000;  // No error was encountered.
        //
        // MessageId: SCARD_F_INTERNAL_ERROR
        //
        // MessageText:
        //
        //  An internal consistency check failed.
        //
        public const uint SCARD_F_INTERNAL_ERROR = 0x80100001;
        //
        // MessageId: SCARD_E_CANCELLED
        //
        // MessageText:
        //
        //  The action was canceled by an SCardCancel request.
        //
        public const uint SCARD_E_CANCELLED = 0x80100002;
        //
        // MessageId: SCARD_E_INVALID_HANDLE
        //
        // MessageText:
        //
        //  The supplied handle was invalid.

        public const uint SCARD_E_INVALID_HANDLE = 0x80100003;
        //
        // MessageId: SCARD_E_INVALID_PARAMETER
        //
        // MessageText:
        //
        //  One or more of the supplied parameters could not be properly interpreted.
        //
        public const uint SCARD_E_INVALID_PARAMETER = 0x80100004;
        //
        // MessageId: SCARD_E_INVALID_TARGET
        //
        // MessageText:
        //
        //  Registry startup information is missing or invalid.
        //
        public const uint SCARD_E_INVALID_TARGET = 0x80100005;
        //
        // MessageId: SCARD_E_NO_MEMORY
        //
        // MessageText:
        //
        //  Not enough memory available to complete this command.
        //
        public const uint SCARD_E_NO_MEMORY = 0x80100006;
        //
        // MessageId: SCARD_F_WAITED_TOO_LONG
        //
        // MessageText:
        //
        //  An internal consistency timer has expired.
        //
        public const uint SCARD_F_WAITED_TOO_LONG = 0x80100007;
        //
        // MessageId: SCARD_E_INSUFFICIENT_BUFFER
        //
        // MessageText:
        //
        //  The data buffer to receive returned data is too small for the returned data.
        //
        public const uint SCARD_E_INSUFFICIENT_BUFFER = 0x80100008;
        //
        // MessageId: SCARD_E_UNKNOWN_READER
        //
        // MessageText:
        //
        //  The specified reader name is not recognized.
        //
        public const uint SCARD_E_UNKNOWN_READER = 0x80100009;
        //
        // MessageId: SCARD_E_TIMEOUT
        //
        // MessageText:
        //
        //  The user-specified timeout value has expired.
        //
        public const uint SCARD_E_TIMEOUT = 0x8010000A;
        //
        // MessageId: SCARD_E_SHARING_VIOLATION
        //
        // MessageText:
        //
        //  The smart card cannot be accessed because of other outstanding connections.
        //
        public const uint SCARD_E_SHARING_VIOLATION = 0x8010000B;
        //
        // MessageId: SCARD_E_NO_SMARTCARD
        //
        // MessageText:
        //
        //  The operation requires a smart card, but no smart card is currently in the device.
        //
        public const uint SCARD_E_NO_SMARTCARD = 0x8010000C;
        //
        // MessageId: SCARD_E_UNKNOWN_CARD
        //
        // MessageText:
        //
        //  The specified smart card name is not recognized.
        //
        public const uint SCARD_E_UNKNOWN_CARD = 0x8010000D;
        //
        // MessageId: SCARD_E_CANT_DISPOSE
        //
        // MessageText:
        //
        //  The system could not dispose of the media in the requested manner.
        //
        public const uint SCARD_E_CANT_DISPOSE = 0x8010000E;
        //
        // MessageId: SCARD_E_PROTO_MISMATCH
        //
        // MessageText:
        //
        //  The requested protocols are incompatible with the protocol currently in use with the smart card.
        //
        public const uint SCARD_E_PROTO_MISMATCH = 0x8010000F;
        //
        // MessageId: SCARD_E_NOT_READY
        //
        // MessageText:
        //
        //  The reader or smart card is not ready to accept commands.
        //
        public const uint SCARD_E_NOT_READY = 0x80100010;
        //
        // MessageId: SCARD_E_INVALID_VALUE
        //
        // MessageText:
        //
        //  One or more of the supplied parameters values could not be properly interpreted.
        //
        public const uint SCARD_E_INVALID_VALUE = 0x80100011;
        //
        // MessageId: SCARD_E_SYSTEM_CANCELLED
        //
        // MessageText:
        //
        //  The action was canceled by the system, presumably to log off or shut down.
        //
        public const uint SCARD_E_SYSTEM_CANCELLED = 0x80100012;
        //
        // MessageId: SCARD_F_COMM_ERROR
        //
        // MessageText:
        //
        //  An internal communications error has been detected.
        //
        public const uint SCARD_F_COMM_ERROR = 0x80100013;
        //
        // MessageId: SCARD_F_UNKNOWN_ERROR
        //
        // MessageText:
        //
        //  An internal error has been detected, but the source is unknown.
        //
        public const uint SCARD_F_UNKNOWN_ERROR = 0x80100014;
        //
        // MessageId: SCARD_E_INVALID_ATR
        //
        // MessageText:
        //
        //  An ATR obtained from the registry is not a valid ATR string.
        //
        public const uint SCARD_E_INVALID_ATR = 0x80100015;
        //
        // MessageId: SCARD_E_NOT_TRANSACTED
        //
        // MessageText:
        //
        //  An attempt was made to end a non-existent transaction.
        //
        public const uint SCARD_E_NOT_TRANSACTED = 0x80100016;
        //
        // MessageId: SCARD_E_READER_UNAVAILABLE
        //
        // MessageText:
        //
        //  The specified reader is not currently available for use.
        //
        public const uint SCARD_E_READER_UNAVAILABLE = 0x80100017;
        //
        // MessageId: SCARD_P_SHUTDOWN
        //
        // MessageText:
        //
        //  The operation has been aborted to allow the server application to exit.
        //
        public const uint SCARD_P_SHUTDOWN = 0x80100018;
        //
        // MessageId: SCARD_E_PCI_TOO_SMALL
        //
        // MessageText:
        //
        //  The PCI Receive buffer was too small.
        //
        public const uint SCARD_E_PCI_TOO_SMALL = 0x80100019;
        //
        // MessageId: SCARD_E_READER_UNSUPPORTED
        //
        // MessageText:
        //
        //  The reader driver does not meet minimal requirements for support.
        //
        public const uint SCARD_E_READER_UNSUPPORTED = 0x8010001A;
        //
        // MessageId: SCARD_E_DUPLICATE_READER
        //
        // MessageText:
        //
        //  The reader driver did not produce a unique reader name.
        //
        public const uint SCARD_E_DUPLICATE_READER = 0x8010001B;
        //
        // MessageId: SCARD_E_CARD_UNSUPPORTED
        //
        // MessageText:
        //
        //  The smart card does not meet minimal requirements for support.
        //
        public const uint SCARD_E_CARD_UNSUPPORTED = 0x8010001C;
        //
        // MessageId: SCARD_E_NO_SERVICE
        //
        // MessageText:
        //
        //  The Smart card resource manager is not running.
        //
        public const uint SCARD_E_NO_SERVICE = 0x8010001D;
        //
        // MessageId: SCARD_E_SERVICE_STOPPED
        //
        // MessageText:
        //
        //  The Smart card resource manager has shut down.
        //
        public const uint SCARD_E_SERVICE_STOPPED = 0x8010001E;
        //
        // MessageId: SCARD_E_UNEXPECTED
        //
        // MessageText:
        //
        //  An unexpected card error has occurred.
        //
        public const uint SCARD_E_UNEXPECTED = 0x8010001F;
        //
        // MessageId: SCARD_E_ICC_INSTALLATION
        //
        // MessageText:
        //
        //  No primary provider can be found for the smart card.
        //
        public const uint SCARD_E_ICC_INSTALLATION = 0x80100020;
        //
        // MessageId: SCARD_E_ICC_CREATEORDER
        //
        // MessageText:
        //
        //  The requested order of object creation is not supported.
        //
        public const uint SCARD_E_ICC_CREATEORDER = 0x80100021;
        //
        // MessageId: SCARD_E_UNSUPPORTED_FEATURE
        //
        // MessageText:
        //
        //  This smart card does not support the requested feature.
        //
        public const uint SCARD_E_UNSUPPORTED_FEATURE = 0x80100022;
        //
        // MessageId: SCARD_E_DIR_NOT_FOUND
        //
        // MessageText:
        //
        //  The identified directory does not exist in the smart card.
        //
        public const uint SCARD_E_DIR_NOT_FOUND = 0x80100023;
        //
        // MessageId: SCARD_E_FILE_NOT_FOUND
        //
        // MessageText:
        //
        //  The identified file does not exist in the smart card.
        //
        public const uint SCARD_E_FILE_NOT_FOUND = 0x80100024;
        //
        // MessageId: SCARD_E_NO_DIR
        //
        // MessageText:
        //
        //  The supplied path does not represent a smart card directory.
        //
        public const uint SCARD_E_NO_DIR = 0x80100025;
        //
        // MessageId: SCARD_E_NO_FILE
        //
        // MessageText:
        //
        //  The supplied path does not represent a smart card file.
        //
        public const uint SCARD_E_NO_FILE = 0x80100026;
        //
        // MessageId: SCARD_E_NO_ACCESS
        //
        // MessageText:
        //
        //  Access is denied to this file.
        //
        public const uint SCARD_E_NO_ACCESS = 0x80100027;
        //
        // MessageId: SCARD_E_WRITE_TOO_MANY
        //
        // MessageText:
        //
        //  The smartcard does not have enough memory to store the information.
        //
        public const uint SCARD_E_WRITE_TOO_MANY = 0x80100028;
        //
        // MessageId: SCARD_E_BAD_SEEK
        //
        // MessageText:
        //
        //  There was an error trying to set the smart card file object pointer.
        //
        public const uint SCARD_E_BAD_SEEK = 0x80100029;
        //
        // MessageId: SCARD_E_INVALID_CHV
        //
        // MessageText:
        //
        //  The supplied PIN is incorrect.
        //
        public const uint SCARD_E_INVALID_CHV = 0x8010002A;
        //
        // MessageId: SCARD_E_UNKNOWN_RES_MNG
        //
        // MessageText:
        //
        //  An unrecognized error code was returned from a layered component.
        //
        public const uint SCARD_E_UNKNOWN_RES_MNG = 0x8010002B;
        //
        // MessageId: SCARD_E_NO_SUCH_CERTIFICATE
        //
        // MessageText:
        //
        //  The requested certificate does not exist.
        //
        public const uint SCARD_E_NO_SUCH_CERTIFICATE = 0x8010002C;
        //
        // MessageId: SCARD_E_CERTIFICATE_UNAVAILABLE
        //
        // MessageText:
        //
        //  The requested certificate could not be obtained.
        //
        public const uint SCARD_E_CERTIFICATE_UNAVAILABLE = 0x8010002D;
        //
        // MessageId: SCARD_E_NO_READERS_AVAILABLE
        //
        // MessageText:
        //
        //  Cannot find a smart card reader.
        //
        public const uint SCARD_E_NO_READERS_AVAILABLE = 0x8010002E;
        //
        // MessageId: SCARD_E_COMM_DATA_LOST
        //
        // MessageText:
        //
        //  A communications error with the smart card has been detected. Retry the operation.
        //
        public const uint SCARD_E_COMM_DATA_LOST = 0x8010002F;
        //
        // MessageId: SCARD_E_NO_KEY_CONTAINER
        //
        // MessageText:
        //
        //  The requested key container does not exist on the smart card.
        //
        public const uint SCARD_E_NO_KEY_CONTAINER = 0x80100030;
        //
        // MessageId: SCARD_E_SERVER_TOO_BUSY
        //
        // MessageText:
        //
        //  The Smart card resource manager is too busy to complete this operation.
        //
        public const uint SCARD_E_SERVER_TOO_BUSY = 0x80100031;
        //
        // MessageId: SCARD_E_PIN_CACHE_EXPIRED
        //
        // MessageText:
        //
        //  The smart card PIN cache has expired.
        //
        public const uint SCARD_E_PIN_CACHE_EXPIRED = 0x80100032;
        //
        // MessageId: SCARD_E_NO_PIN_CACHE
        //
        // MessageText:
        //
        //  The smart card PIN cache does not exist.
        //
        public const uint SCARD_E_NO_PIN_CACHE = 0x80100033;
        //
        // MessageId: SCARD_E_READ_ONLY_CARD
        //
        // MessageText:
        //
        //  The smart card is read only and cannot be written to.
        //
        public const uint SCARD_E_READ_ONLY_CARD = 0x80100034;

        //
        // MessageId: SCARD_W_UNSUPPORTED_CARD
        //
        // MessageText:
        //
        //  The reader cannot communicate with the card, due to ATR string configuration conflicts.
        //
        public const uint SCARD_W_UNSUPPORTED_CARD = 0x80100065;
        //
        // MessageId: SCARD_W_UNRESPONSIVE_CARD
        //
        // MessageText:
        //
        //  The smart card is not responding to a reset.
        //
        public const uint SCARD_W_UNRESPONSIVE_CARD = 0x80100066;
        //
        // MessageId: SCARD_W_UNPOWERED_CARD
        //
        // MessageText:
        //
        //  Power has been removed from the smart card, so that further communication is not possible.
        //
        public const uint SCARD_W_UNPOWERED_CARD = 0x80100067;
        //
        // MessageId: SCARD_W_RESET_CARD
        //
        // MessageText:
        //
        //  The smart card has been reset, so any shared state information is invalid.
        //
        public const uint SCARD_W_RESET_CARD = 0x80100068;
        //
        // MessageId: SCARD_W_REMOVED_CARD
        //
        // MessageText:
        //
        //  The smart card has been removed, so that further communication is not possible.
        //
        public const uint SCARD_W_REMOVED_CARD = 0x80100069;
        //
        // MessageId: SCARD_W_SECURITY_VIOLATION
        //
        // MessageText:
        //
        //  Access was denied because of a security violation.
        //
        public const uint SCARD_W_SECURITY_VIOLATION = 0x8010006A;
        //
        // MessageId: SCARD_W_WRONG_CHV
        //
        // MessageText:
        //
        //  The card cannot be accessed because the wrong PIN was presented.
        //
        public const uint SCARD_W_WRONG_CHV = 0x8010006B;
        //
        // MessageId: SCARD_W_CHV_BLOCKED
        //
        // MessageText:
        //
        //  The card cannot be accessed because the maximum number of PIN entry attempts has been reached.
        //
        public const uint SCARD_W_CHV_BLOCKED = 0x8010006C;
        //
        // MessageId: SCARD_W_EOF
        //
        // MessageText:
        //
        //  The end of the smart card file has been reached.
        //
        public const uint SCARD_W_EOF = 0x8010006D;
        //
        // MessageId: SCARD_W_CANCELLED_BY_USER
        //
        // MessageText:
        //
        //  The action was cancelled by the user.
        //
        public const uint SCARD_W_CANCELLED_BY_USER = 0x8010006E;
        //
        // MessageId: SCARD_W_CARD_NOT_AUTHENTICATED
        //
        // MessageText:
        //
        //  No PIN was presented to the smart card.
        //
        public const uint SCARD_W_CARD_NOT_AUTHENTICATED = 0x8010006F;
        //
        // MessageId: SCARD_W_C_CACHE_ITEM_NOT_FOUND
        //
        // MessageText:
        //
        //  The requested item could not be found in the cache.
        //
        public const uint SCARD_W_CACHE_ITEM_NOT_FOUND = 0x80100070;
        //
        // MessageId: SCARD_W_CACHE_ITEM_STALE
        //
        // MessageText:
        //
        //  The requested cache item is too old and was deleted from the cache.
        //
        public const uint SCARD_W_CACHE_ITEM_STALE = 0x80100071;
        //
        // MessageId: SCARD_W_CACHE_ITEM_TOO_BIG
        //
        // MessageText:
        //
        //  The new cache item exceeds the maximum per-item size defined for the cache.
        //
        public const uint SCARD_W_CACHE_ITEM_TOO_BIG = 0x80100072;


        /// <summary>
        /// Decodes the status word of the last response held in MibelixCommand.mibelixApdu. It
        /// returns true only for 0x9001; every other word, including unlisted ones, sets an error
        /// code and returns false.
        /// </summary>
        public static bool CheckReturnCode()
        {
            UInt16 returncode;
            bool error = false;

            // SW1 is the high byte and SW2 the low byte, e.g. SW1 0x62, SW2 0x00 gives 0x6200
            // (25088).
            returncode = (UInt16)(MibelixCommand.mibelixApdu.SW1 * 256 + MibelixCommand.mibelixApdu.SW2);

            switch (returncode)
            {
                case 0x9000: // Communicatiuon mit falschem Kartentyp
                    giErrorcode = MibelixError.CARD_WRONGTYPE;
                    gsErrorText = "Falscher Kartentyp";
                    error = true;
                    break;

                // The only branch that leaves error false. The text is set to "" here, not " " as
                // in CheckResponse.
                case 0x9001: // alles O. K.
                    giErrorcode = 0;
                    gsErrorText = "";
                    break;

                // This is the only mapped case with a specific code (CT_EMPTY); the remaining
                // mapped cases below all report 9999 with different texts.
                case 0x6200: // Leere Karte
                    giErrorcode = MibelixError.CT_EMPTY;
                    gsErrorText = "Keine Karte im Lesegerät";
                    error = true;
                    break;

                case 0x6201: // Karte schon in Benutzung
                    giErrorcode = MibelixError.CT_ALGEMEINFEHLER;
                    gsErrorText = "Karte schon in Benutzung";
                    error = true;
                    break;

                case 0x6400: // Reset ohne Erfolg
                    giErrorcode = MibelixError.CT_ALGEMEINFEHLER;
                    gsErrorText = "Reset ohne Erfolg";
                    error = true;
                    break;

                case 0x6401: // Prozess abgebrochen
                    giErrorcode = MibelixError.CT_ALGEMEINFEHLER;
                    gsErrorText = "Prozess abgebrochen";
                    error = true;
                    break;

                case 0x6900: // Timer-Kommando nicht unterstützt
                    giErrorcode = MibelixError.CT_ALGEMEINFEHLER;
                    gsErrorText = "Timer-Kommando nicht unterstützt";
                    error = true;
                    break;

                // Any word not listed, including all 0x63xx retry answers, is reported as an
                // unknown card type with 9999.
                default: // Return Code nicht behandelt.
                    giErrorcode = MibelixError.CT_ALGEMEINFEHLER;
                    gsErrorText = "Unbekannter Kartentyp";
                    error = true;
                    break;
            }

            if (error)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Stores the name of the eCTAPIErrors member whose value equals rc as the message. For an
        /// rc with no member, Enum.GetName returns null, so gsErrorText becomes null. The code is
        /// always set to 9999, whatever rc is, including 0.
        /// </summary>
        public static void RetrieveCTAPIErrorText (int rc)
        {
            gsErrorText = Enum.GetName(typeof(eCTAPIErrors), rc);
            giErrorcode = MibelixError.CT_ALGEMEINFEHLER;
        }

        /// <summary>
        /// Sets only the message text, never giErrorcode, so the caller has to set the code
        /// separately.
        /// </summary>
        public static void WriteErrorText(int code)
        {
            // For a code with no eVersionErrors member, GetName returns null and the first Replace
            // throws NullReferenceException. The empty catch swallows it, which leaves gsErrorText
            // null rather than the previous text.
            try
            {
                gsErrorText = Enum.GetName(typeof(eVersionErrors), code);
                gsErrorText = gsErrorText.Replace('_', ' ');
                gsErrorText = gsErrorText.Replace('X', '.');
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decodes the SW1/SW2 status word of a card response into giErrorcode and gsErrorText. It
        /// returns true for 0x9000, 0x9001 and SW1 0x61 (more data waiting), and false for
        /// everything else.
        /// </summary>
        public static bool CheckResponse(MIBELIXResponse mibelixApdu)
        {
            UInt16 returncode;
            bool error = false;

            // Same packing as in CheckReturnCode, e.g. SW1 0x63, SW2 0xC2 gives 0x63C2.
            returncode = (UInt16)(mibelixApdu.SW1 * 256 + mibelixApdu.SW2);

            // Preset so that every case below that only sets a text reports 9999. Cases that need
            // another number overwrite it.
            giErrorcode = MibelixError.CT_ALGEMEINFEHLER;

            switch (returncode)
            {
                case 0x6200: // Empty Card
                    giErrorcode = MibelixError.CT_EMPTY;
                    gsErrorText = "Keine Karte im Lesegerät";
                    error = true;
                    break;

                case 0x6281: // Part of data corrupt
                    gsErrorText = "CK - Part of returned data may be corrupt";
                    error = true;
                    break;

                case 0x6282: // End of file reached
                    gsErrorText = "CK - end of file/record reached (bad command)";
                    error = true;
                    break;

                case 0x6283: // File is deactivated
                    gsErrorText = "Selektierte Datei ist gesperrt";
                    error = true;
                    break;

                case 0x6284: // Bad file control information
                    gsErrorText = "CK - Bad file control information format";
                    error = true;
                    break;

                case 0x6300: // No information given (NV-Memor changed)
                    gsErrorText = "CK - Keine Information gegeben";
                    error = true;
                    break;

                // 0x63Cn is a failed PIN check, where n is the number of tries left. Five to two
                // tries left all map to PIN_WRONG_2, one to PIN_WRONG_1, none to PIN_WRONG_0.
                case 0x63c5: // Verifikation failed, 5 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2; // gleiche Anzeige wie bei Falscher PIN
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 5 Versuche";
                    error = true;
                    break;

                case 0x63c4: // Verifikation failed, 4 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 4 Versuche";
                    error = true;
                    break;

                case 0x63c3: // Verifikation failed, 3 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 3 Versuche";
                    error = true;
                    break;

                case 0x63c2: // Verifikation failed, 2 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 2 Versuche";
                    error = true;
                    break;

                case 0x63c1: // Verifikation failed, 1 further trys
                    giErrorcode = MibelixError.PIN_WRONG_1;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 1 Versuch";
                    error = true;
                    break;

                // No tries left: the text tells the user the card is now blocked.
                case 0x63c0: // Verifikation failed, no further trys
                    giErrorcode = MibelixError.PIN_WRONG_0;
                    gsErrorText = "Falsche PIN, Chipkarte ist gesperrt";
                    error = true;
                    break;

                // For 0x63FA to 0x63FE the low byte itself is the count in the text, e.g. 0xFE
                // gives 254 tries.
                case 0x63fe: // Verifikation failed, 254 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 254 Versuche";
                    error = true;
                    break;

                case 0x63fd: // Verifikation failed, 253 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 253 Versuche";
                    error = true;
                    break;

                case 0x63fc: // Verifikation failed, 252 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 252 Versuche";
                    error = true;
                    break;

                case 0x63fb: // Verifikation failed, 251 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 251 Versuche";
                    error = true;
                    break;

                case 0x63fa: // Verifikation failed, 250 further trys
                    giErrorcode = MibelixError.PIN_WRONG_2;
                    gsErrorText = "Falsche PIN, Verifikation ist fehlgeschlagen - Noch 250 Versuche";
                    error = true;
                    break;

                case 0x6381: // File filled up with the last write
                    gsErrorText = "CK - File filled up with last write";
                    error = true;
                    break;

                // 0x6401 to 0x6403 come from the reader's PIN pad (cancel, mismatch on repeat,
                // wrong length), not from the card.
                case 0x6401: // PIN-Vorgang von Benutzer abgebrochen
                    gsErrorText = "CK - PIN-Eingabe vom Benutzer abgebrochen";
                    error = true;
                    break;

                case 0x6402: // Die eingegebenen PINs sind nicht identisch
                    gsErrorText = "CK - Die eingegebenen PINs sind nicht identisch";
                    error = true;
                    break;

                case 0x6403: // Die eingegebene PIN ist zu Kurz
                    gsErrorText = "CK - Die eingegebene PIN ist zu Kurz bzw. zu Lang";
                    error = true;
                    break;

                case 0x6500: // No information given (NV-Memory changed)
                    gsErrorText = "CK - Keine Information gegeben";
                    error = true;
                    break;

                case 0x6581: // Memoryfalal - Write/Erase not done
                    gsErrorText = "CK - Speicherfehler in der Chipkarte";
                    error = true;
                    break;

                case 0x65ab: // WTX Fehler
                    gsErrorText = "CK - WTX Fehler, Speicher verändert";
                    error = true;
                    break;

                case 0x6700: // Wrong length in Lc or Empty
                    gsErrorText = "CK - Falsche Länge der Kommandodaten";
                    error = true;
                    break;

                case 0x6781: // Le is specified and the length od the enhanced response APDU > Le
                    gsErrorText = "CK - Antwortdaten zu lang";
                    error = true;
                    break;

                case 0x6800: // No information given (NV-Memor changed)
                    gsErrorText = "CK - Keine Information gegeben";
                    error = true;
                    break;

                case 0x6881: // No CLA or Logical channel no 0 not supported
                    gsErrorText = "CK - Logical channel not supported";
                    error = true;
                    break;

                case 0x6882: // No CLA or secure mesagins not supported
                    gsErrorText = "CK - Secure messaging not supported";
                    error = true;
                    break;

                case 0x6900: // Command not allowed
                    gsErrorText = "CK - Kommando nicht erlaubt";
                    error = true;
                    break;

                case 0x6981: // Command not allowed, not compatible with file strucktur
                    gsErrorText = "CK - Kommando nicht kompatibel mit Filestruktur";
                    error = true;
                    break;

                case 0x6982: // Security status not satisfied
                    gsErrorText = "CK - AC von typ PWD für Read Record und das angegebe EF nicht erfüllt";
                    error = true;
                    break;

                // Only the code is set here. gsErrorText is not written in this branch.
                case 0x6983:
                    giErrorcode = MibelixError.PIN_FBZ_0;
                    error = true;
                    break;

                case 0x6984: // Data invalid
                    gsErrorText = "Selektierte Datei ist gesperrt";
                    error = true;
                    break;

                case 0x6985: // Conditions of use not satisfied
                    gsErrorText = "CK - Nutzungsbedingungen nicht erfüllt";
                    error = true;
                    break;

                case 0x6986: // Command not allowed, (no current EF)
                    gsErrorText = "CK - Kommando nicht erlaubt (kein aktuelles EF)";
                    error = true;
                    break;

                case 0x6987: // secure messaging incorrect (no expected SM Data Object)
                    gsErrorText = "CK - Byte-Länge des Chiffrats kein Vielfaches von 8 oder falsches Padding";
                    error = true;
                    break;

                case 0x6988: // secure messaging incorrect (incorrect SM data object)
                    gsErrorText = "CK - MAC falsch";
                    error = true;
                    break;

                case 0x6a00: // Wrong parameters P1-P2
                    gsErrorText = "CK - Falsche Parameter P1, P2";
                    error = true;
                    break;

                case 0x6a80: // Wrong parameters in Data Field
                    gsErrorText = "CK - Falsche Parameter in Datenfeld";
                    error = true;
                    break;

                case 0x6a81: // Function not supported
                    gsErrorText = "CK - Funktion nicht unterstützt";
                    error = true;
                    break;

                case 0x6a82: // File not found
                    gsErrorText = "CK - Datei nicht gefunden";
                    error = true;
                    break;

                case 0x6a83: // Record not found
                    gsErrorText = "CK - Record nicht gefunden";
                    error = true;
                    break;

                case 0x6a84: // Not enought memory space in the file
                    gsErrorText = "CK - Nicht genügend Speicher";
                    error = true;
                    break;

                case 0x6a85: // Lc not correct with TLV Structure
                    gsErrorText = "CK - Lc passt mit TLV Struktur nicht";
                    error = true;
                    break;

                case 0x6a86: // Wrong parameters P1-P2
                    gsErrorText = "CK - Parameter P1-P2 falsch";
                    error = true;
                    break;

                case 0x6a87: // Lc not correct with P1-P2
                    gsErrorText = "CK - Lc passt zu P1, P2 nicht";
                    error = true;
                    break;

                case 0x6a88: // referenced Data not found
                    gsErrorText = "CK - Angegebenes Paßwort nicht gefunden";
                    error = true;
                    break;

                case 0x6b00: // Wrong CLA
                    gsErrorText = "CK - CLA wird nicht unterstützt";
                    error = true;
                    break;

                case 0x6d00: // Wrong Instruction code
                    gsErrorText = "CK - Instruction code falsch";
                    error = true;
                    break;

                case 0x6e00: // Wrong CLA
                    gsErrorText = "CK - CLA nicht unterstützt";
                    error = true;
                    break;

                case 0x6f00: // Could not transmit a command to the ICC
                    gsErrorText = "CK - Kommando konnte nicht zu Chipkarte übertragen werden, Sende der Antwort Kartenterminal(sad=1)";
                    error = true;
                    break;

                case 0x6f81: // Destination address invalid
                    gsErrorText = "CK - ungültige Zieladress";
                    error = true;
                    break;

                case 0x6f82: // Source Address invalied
                    gsErrorText = "CK - ungültige Quelladress";
                    error = true;
                    break;

                // 0x9000 and 0x9001 are the only listed words that clear the code to 0. The text
                // becomes a single space, not "", so callers testing for an empty string will see
                // a difference between the two check methods.
                case 0x9000:
                    gsErrorText = " ";
                    giErrorcode = 0;
                    break;

                case 0x9001:
                    gsErrorText = " ";
                    giErrorcode = 0;
                    break;

                // The generic text is set first so that any SW1 without a more specific branch
                // below still reports it. giErrorcode stays at the 9999 preset unless a branch
                // changes it.
                default: // Return Code nicht behandelt.
                    gsErrorText = "CK - Unbekannter Fehlercode";
                    error = true;

                    // Only reached for words not matched above, so the explicit 0x62xx, 0x64xx and
                    // 0x69xx cases take precedence over these family rules.
                    switch (mibelixApdu.SW1)
                    {
                        // SW1 0x61 means SW2 more response bytes are waiting, so this counts as
                        // success. giErrorcode still holds the 9999 preset, so callers must go by
                        // the return value here, not the code.
                        case 0x61:
                            // The {0:X} specifier has no effect on a string argument; the hex
                            // comes from ToString("X2"), e.g. SW2 0x1A gives "1A response bytes
                            // still available".
                            gsErrorText = String.Format("CK - {0:X} response bytes still available", mibelixApdu.SW2.ToString("X2"));
                            error = false;
                            break;

                        case 0x62:
                            gsErrorText = "CK - State unchanged";
                            break;

                        case 0x64:
                            // Only 0xA1 and 0xA2 are mapped. Any other 0x64xx not listed above
                            // keeps the unknown-code text and 9999.
                            switch (mibelixApdu.SW2)
                            {
                                case 0xa1:
                                    giErrorcode = MibelixError.CT_EMPTY;
                                    gsErrorText = "Keine Karte in Terminal";
                                    break;

                                case 0xa2:
                                    giErrorcode = MibelixError.CARD_CHANGED;
                                    gsErrorText = "CK - Chipkarte geändert";
                                    break;
                            }
                            break;

                        case 0x65:
                            gsErrorText = "CK - State changed";
                            break;

                        case 0x66:
                            gsErrorText = "CK - Sicherheitsfehler";
                            break;

                        // Every 0x69xx word not listed above is reported as no card in the
                        // terminal.
                        case 0x69:
                            giErrorcode = MibelixError.CT_EMPTY;
                            gsErrorText = "Keine Karte in Terminal";
                            break;

                        case 0x6a:
                            gsErrorText = "CK - Wrong parameters";
                            break;

                        // SW1 0x6C gives the correct Le in SW2, shown in hex, e.g. SW2 0x10 gives
                        // "Correct length is 10". The result is still reported as an error.
                        case 0x6c:
                            gsErrorText = String.Format("CK - Wrong length. Correct length is {0:X}", mibelixApdu.SW2.ToString("X2"));
                            break;

                    }
                    break;
            }
            if (error)
                return false;
            else
                return true;
        }
    }
}
