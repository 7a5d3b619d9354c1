using System.Xml.Serialization;

namespace RenlaZo
{
    // Classes of the sync document that SynchRechnung returns (Base64 in ResponseRechnung.synch),
    // as xsd.exe /fields gives them for:
    // <syncData><count/><getStatus>...</getStatus><rechnung>...<rechpos>...</rechpos></rechnung></syncData>

    public partial class syncData
    {
        public string count;

        [XmlElement("getStatus")]
        public syncDataGetStatus[] getStatus;

        [XmlElement("rechnung")]
        public syncDataRechnung[] rechnung;
    }

    /// <summary>State of the case at the service: art 0 Mahnung, 1 Inkasso; erledigt 0 or 1.</summary>
    public partial class syncDataGetStatus
    {
        public string art;
        public string gsgenerell;
        public string gsoffen;
        public string status;
        public string titel;
        public string tzv;
        public string hash;
        public string erledigt;
        public string lastLea;
        public string adresse;
    }

    /// <summary>A statement of the service; dDatum as yyyyMMdd, blob the document in Base64.</summary>
    public partial class syncDataRechnung
    {
        public string kLaufnr;
        public string nRechja;
        public string nRechnr;
        public string dDatum;
        public string fUSt;
        public string fSumme;
        public string cRechtext;
        public string cName1;
        public string cName2;
        public string cStrasse;
        public string cPLZ;
        public string cOrt;
        public string blob;
        public string fZEGL;
        public string fZEVOP;
        public string fVorschuss;
        public string fValue;
        public string fAusgezahlt;
        public string ckommentar;
        public string cRichtung;
        public string cTransaktion;

        [XmlElement("rechpos")]
        public syncDataRechnungRechpos[] rechpos;
    }

    public partial class syncDataRechnungRechpos
    {
        public string nZNR;
        public string nArtzeile;
        public string fMingeb;
        public string fMaxgeb;
        public string cGebtext;
        public string fGebuehr;
        public string fGebuehr1;
    }
}
