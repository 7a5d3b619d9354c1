/*
 * Groups the per-interval result counters of four payment-related services under one workerStatus
 * record. The constructor creates each sub-record, so none of the four fields is null on a new
 * instance. The start time is the local time, formatted as a string when the object is built.
 */
using System;

namespace TorveZoWorker
{
    public class workerStatus
    {

        public workerStatus()
        {
            inkasso = new InkassoLog();
            zahlungserinnerung = new Zahlungserinnerungen();
            mahnungen = new Mahnservice();
            Zahlungsabgleich = new Zahlungsabgleich();
        }


        public string startIntervall = System.DateTime.Now.ToString();
        public string endIntervall;
        public InkassoLog inkasso;
        public Zahlungserinnerungen zahlungserinnerung;
        public Mahnservice mahnungen;
        public Zahlungsabgleich Zahlungsabgleich;

    }

    public class InkassoLog
    {
       public int count;
       public int fehlercount;
       public decimal gsbetrag;
       public int vorschlagcount;

    }

    public class Zahlungserinnerungen
    {
        public int count;
        public int fehlercount;
        public decimal gsbetrag;
        public int vorschlagcount;

    }
    public class Mahnservice
    {
        public int count;
        public int fehlercount;
        public decimal gsbetrag;
        public int vorschlagcount;

    }
    /// <summary>
    /// Unlike the other three records, this one adds a blackList counter and a gesamtVerbucht
    /// string beside the shared count, error, amount and suggestion fields.
    /// </summary>
    public class Zahlungsabgleich
    {
        public int count;
        public int blackList;
        public int fehlercount;
        public decimal gsbetrag;
        public int vorschlagcount;
        public string gesamtVerbucht;
    }
}
