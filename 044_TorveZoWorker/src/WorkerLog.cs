/*
 * Holds per-interval worker counters for new and failed items, uploads and syncs. The start time
 * is stamped at creation.
 */
namespace TorveZoWorker
{
    public class workerLog
    {
        public string endIntervall;
        public int FehlerIN;
        public int FehlerMA;
        public int fehlerZE;
        public int newIN;
        public int newMA;
        public int newZE;
        public int pdfUpload;
        public int Sync;
        public string startIntervall = System.DateTime.Now.ToString();
    }
}
