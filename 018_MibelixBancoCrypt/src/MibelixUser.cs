/*
 * Holds one user's settings and credentials as a mutable set of properties, each a plain get/set
 * over a private field with no checks, so any value, including null, is stored exactly as given.
 * Only the constructor does work: it gives four byte-array fields buffers of fixed size, while
 * strings stay null and numbers stay zero until a caller sets them.
 */
using System;

namespace Mibelix.Banco.Crypt
{
  /// <summary>
  /// No member reads one property to derive another, so callers must keep related values, such as
  /// SecVerfahren, SecVersion and RDHVersion, consistent with each other themselves.
  /// </summary>
  public class MibelixUser
  {
    eMedium iMedium;
    public eMedium Medium
    {
      get { return iMedium; }
      set { iMedium = value; }
    }
    /// <summary>
    /// The Int64 and int properties accept any value, negatives included, and read as zero until
    /// set.
    /// </summary>
    Int64 iSecModus;
    public Int64 SecModus
    {
      get { return iSecModus; }
      set { iSecModus = value; }
    }
    string iKundenId;
    public string KundenId
    {
      get { return iKundenId; }
      set { iKundenId = value; }
    }
    string iBenutzerKennung;
    public string Benutzerkennung
    {
      get { return iBenutzerKennung; }
      set { iBenutzerKennung = value; }
    }
    string iBenutzerKennungBank;
    public string BenutzerkennungBank
    {
      get { return iBenutzerKennungBank; }
      set { iBenutzerKennungBank = value; }
    }
    string iIPAdresse;
    public string IPAdresse
    {
      get { return iIPAdresse; }
      set { iIPAdresse = value; }
    }

    string iBankName;
    public string BankName
    {
      get { return iBankName; }
      set { iBankName = value; }
    }
    string iMediumPIN;
    public string MediumPIN
    {
      get { return iMediumPIN; }
      set { iMediumPIN = value; }
    }
    string iPIN;
    public string PIN
    {
      get { return iPIN; }
      set { iPIN = value; }
    }
    string iDiskFileName;
    public string DiskFileName
    {
      get { return iDiskFileName; }
      set { iDiskFileName = value; }
    }
    string iOnlineBLZ;
    public string OnlineBLZ 
    {
      get { return iOnlineBLZ; }
      set { iOnlineBLZ = value; }
    }

    string iKundensystemId;
    public string KundensystemId 
    {
      get { return iKundensystemId; }
      set { iKundensystemId = value; }
    }

    Int64 iBPDVersion;
    public Int64 BPDVersion 
    {
      get { return iBPDVersion; }
      set { iBPDVersion = value; }
    }

    Int64 iUPDVersion;
    public Int64 UPDVersion
    {
      get { return iUPDVersion; }
      set { iUPDVersion = value; }
    }
    Int64 iHbciVersion;
    public Int64 HbciVersion
    {
      get { return iHbciVersion; }
      set { iHbciVersion = value; }
    }
    Int64 iFlags;
    public Int64 Flags
    {
      get { return iFlags; }
      set { iFlags = value; }
    }

    Int64 iKeyLen;
    public Int64 KeyLen
    {
      get { return iKeyLen; }
      set { iKeyLen = value; }
    }

    eVerfahren iSecVerfahren;
    public eVerfahren SecVerfahren
    {
      get { return iSecVerfahren; }
      set { iSecVerfahren = value; }
    }

    eVersion iSecVersion;
    public eVersion SecVersion
    {
      get { return iSecVersion; }
      set { iSecVersion = value; }
    }

    int iRDHVersion;
    public int RDHVersion
    {
      get { return iRDHVersion; }
      set { iRDHVersion = value; }
    }

    /// <summary>
    /// CardType uses the same eVersion enum type as SecVersion, so any eVersion value can be
    /// assigned to either.
    /// </summary>
    eVersion iCardType;
    public eVersion CardType
    {
      get { return iCardType; }
      set { iCardType = value; }
    }

    string iLand;
    public string Land
    {
      get { return iLand; }
      set { iLand = value; }
    }

    string iBLZ;
    public string BLZ
    {
      get { return iBLZ; }
      set { iBLZ = value; }
    }

    int iUserInd;
    public int UserInd
    {
      get { return iUserInd; }
      set { iUserInd = value; }
    }

    string iComService;
    public string ComService
    {
      get { return iComService; }
      set { iComService = value; }
    }

    byte[] iComXtra;
    /// <summary>
    /// The getter returns the stored array itself, so writing into the returned array changes this
    /// user's data without calling the setter. The setter replaces the reference outright, so the
    /// constructor's length is not enforced: a shorter, longer or null array is accepted.
    /// </summary>
    public byte[] ComXtra
    {
      get { return iComXtra; }
      set { iComXtra = value; }
    }

    byte[] iCardNr;
    public byte[] CardNr
    {
      get { return iCardNr; }
      set { iCardNr = value; }
    }

    byte[] iCID;
    public byte[] CID
    {
      get { return iCID; }
      set { iCID = value; }
    }

    /// <summary>
    /// Starts as a 40-byte zero-filled buffer; code that reads it should not assume that length
    /// once a caller has set it.
    /// </summary>
    byte[] iHash;
    public byte[] Hash
    {
      get { return iHash; }
      set { iHash = value; }
    }

    /// <summary>
    /// A single byte that defaults to zero until set.
    /// </summary>
    byte iKeyStatus;
    public byte KeyStatus
    {
      get { return iKeyStatus; }
      set { iKeyStatus = value; }
    }

    string iKndID;
    public string KndID
    {
      get { return iKndID; }
      set { iKndID = value; }
    }
    string iKeyNr;
    public string KeyNr
    {
      get { return iKeyNr; }
      set { iKeyNr = value; }
    }
    /// <summary>
    /// Allocates CardNr with 6 bytes, CID with 24, Hash with 40 and ComXtra with 2, all
    /// zero-filled, so these four properties are never null on a new instance.
    /// </summary>
    public MibelixUser()
    {
      iCardNr = new byte[6];
      iCID = new byte[24];
      iHash = new byte[40];
      iComXtra = new byte[2];
    }
  }
}
