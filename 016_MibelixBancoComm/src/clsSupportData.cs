namespace Mibelix.Banco.Comm
{
    /// <summary>
    /// Daten einer Support-Anfrage (Modus Support): Datum (JJJJMMTT) und Zeit (HHMMSS) der Anfrage,
    /// der Text und eine Datei als Anhang. Die Felder gehen durch ':' getrennt an den Server, dürfen
    /// also kein ':' enthalten; nur Inhalt wird mit seiner Länge gesendet.
    /// </summary>
    public class clsSupportData
    {
        public string Datum;
        public string Zeit;
        public string Text = "";
        public string DateiName = "";
        public string Inhalt = "";

        public clsSupportData()
        {
            Datum = System.DateTime.Now.ToString("yyyyMMdd");
            Zeit = System.DateTime.Now.ToString("HHmmss");
        }
    }
}
