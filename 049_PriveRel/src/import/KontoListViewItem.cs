using System.Windows.Forms;

namespace PriveRel
{
    /// <summary>
    /// An account of the banking program as a list row: account number, name, account id.
    /// </summary>
    public class KontoListViewItem : ListViewItem
    {
        public int KontoId;
        public string KontoNummer;

        public KontoListViewItem(DaldaTra.clsKonto konto) : base(konto.KontoNummer)
        {
            KontoId = konto.KontoID;
            KontoNummer = konto.KontoNummer;
            SubItems.Add(konto.Bezeichnung);
            SubItems.Add(konto.KontoID.ToString());
            Name = konto.KontoID.ToString();
        }
    }
}
