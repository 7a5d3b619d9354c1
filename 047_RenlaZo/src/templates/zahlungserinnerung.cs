/*
 * Builds the HTML body of a payment reminder as one table string, leaving every $Name$ placeholder
 * as literal text for a later replacement step. getTemplate appends fixed rows in order and adds
 * at most two optional pieces: the $Attachment$ line and the caller's extra text.
 */
namespace RenlaZo.templates
{
    /// <summary>
    /// HTML body of the payment reminder that the service sends on behalf of the creditor. The
    /// $...$ fields are filled by upload.ZahlungsErrinerungEmailVersand.
    /// </summary>
    public class zahlungserinnerung
    {
        /// <summary>
        /// $Firma$ occurs in three rows, so the step that fills the template has to replace every
        /// occurrence, not only the first.
        /// </summary>
        public string getTemplate(bool rechnungVersenden, string zusatz)
        {
            var html = "<table style='font-family:Arial' cellspacing='0' cellpadding='0' width='100%' border=0>";
            html += "<tr><td><b>Zahlungserinnerung $Firma$</b><br><br></td></tr>";
            html += "<tr><td>Rechnung Nr: <b>$RechnungsNr$</b> vom <b>$Rechnungsdatum$</b>, Kundennummer $KundenNr$<br><br></td></tr>";
            html += "<tr><td>$Anrede$,<br><br>haben Sie die Rechnung nicht erhalten oder diese vielleicht einfach nur vergessen?<br><br>";
            html += "Namens und im Auftrag von <b>$Firma$</b> möchten wir Sie daran erinnern, dass die o.a. Rechnung mit dem noch offenen Gesamtbetrag von</td></tr>";
            html += "<tr><td align='center'><h2>$Betragoffen$</h2></td></tr>";
            html += "<tr><td>noch nicht ausgeglichen wurde. Bitte überweisen Sie den Betrag auf das Konto IBAN $iban$, BIC $bic$ ($bank$).";
            // When rechnungVersenden is true, the $Attachment$ placeholder is added as its own
            // paragraph, followed by a period.
            if (rechnungVersenden)
            {
                html += "<br><br>$Attachment$.";
            }
            // Null and empty both skip the extra paragraph; any other text goes in as markup,
            // after the attachment line when both are present.
            if (!string.IsNullOrEmpty(zusatz))
            {
                html += "<br><br>" + zusatz;
            }
            html += "<br><br>Sollte sich diese Nachricht mit Ihrer getätigten Zahlung überschnitten haben, so betrachten Sie diese eMail als gegenstandslos.</td></tr>";
            html += "<tr><td><br>Bei Fragen zu dieser Zahlungserinnerung wenden Sie sich bitte an unseren Auftraggeber $Firma$, $FirmaStrasse$, $FirmaPLZ$ $FirmaOrt$.</td></tr>";
            html += "<tr><td><br>Rückmeldungen an unsere Adresse zahlungserinnerung@noreply.example werden nicht zugestellt.</td></tr>";
            html += "<tr><td><br><br>Mit freundlichen Grüßen<br><br>Ihre Nordwind</td></tr></table>";
            return html;
        }
    }
}
