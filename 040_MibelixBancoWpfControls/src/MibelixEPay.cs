/*
 * Pulls payment details out of pasted or PDF text. The text is placed in the rich text box, then
 * ParseText searches it for each keyword list and fills the recipient, IBAN, BIC and amount combo
 * boxes and the purpose text box. For each keyword hit, FindWordInRange marks the keyword and
 * returns the next 50 characters. A type-specific Extract method then picks the value and its
 * offset out of that snippet, and SearchString stores the value and colours it in the document.
 * ScanAutoEPay does this from the clipboard and, if the amount or the IBAN is missing, lets
 * ScanEBay rewrite the clipboard and parses once more.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Mibelix.Banco.WpfControls
{
  using Mibelix;

  public partial class MibelixEPay : Window
  {
    /// <summary>
    /// Keywords are matched case-insensitively and only as whole words. A hyphen counts as a word
    /// end, so "BIC" also hits inside "BIC-CODE"; SearchString keeps duplicate values out of the
    /// combo boxes.
    /// </summary>
    static string[] sSearchKto = { "KONTO", "KTO", "KONTONR", "KONTONUMMER", "KTNR", "BANKKONTONUMMER" };
    static string[] sSearchIBAN = { "IBAN", "IBAN-NR" };
    static string[] sSearchBLZ = { "BLZ", "BANKLEITZAHL" };
    static string[] sSearchBIC = { "BIC-CODE", "BIC", "SWIFT" };
    static string[] sSearchEmpf = { "INHABER", "KONTOINHABER", "EMPFÄNGER", "EMPFAENGER", "ZAHLUNGSEMPFÄNGER", "ZAHLUNGSEMPFAENGER", "NAME" };
    /// <summary>
    /// Hits for these keywords go into the purpose text box instead of a combo box. KUNDENNUMMER,
    /// AUFTRAGSNUMMER and RECHNUNGSNUMMER also get the label as found in the text written before
    /// the value.
    /// </summary>
    static string[] sSearchVWZ = { "VWZ", "VWZ1", "VWZ2", "VWZ3", "VWZ4", "VWZ5", "BETREFF", "VERWENDUNGSZWECK", "KUNDENNUMMER", "RECHNUNGSNUMMER",
                                          "KDNR", "RECHNUNGSNR", "RENR", "RE-NR", "KD-NR", "ARTIKELNUMMER", "AUFTRAGSNUMMER", "BESTELLNUMMER" };
    /// <summary>
    /// Every amount found passes through AddBetrag, so the largest one ends up selected.
    /// </summary>
    static string[] sSearchBetrag = { "BETRAG", "TOTAL", "GESAMTBETRAG", "GESAMT", "ENDSUMME", "SUMME", "GESAMTSUMME", "GESAMTPREIS", "PREIS", "BRUTTO" };

    /// <summary>
    /// Background for the matched keyword itself. The other colours mark extracted values and serve
    /// as a legend on the field labels in Window_Loaded. Where marks overlap, the search that runs
    /// later in ParseText paints over the earlier one.
    /// </summary>
    static Color FILL_COLOR_WORD = Color.FromArgb(255, 215, 215, 215);
    static Color FILL_COLOR_EMPF = Color.FromArgb(255, 246, 143, 24);
    static Color FILL_COLOR_IBAN = Color.FromArgb(255, 255, 186, 82);
    static Color FILL_COLOR_BIC = Color.FromArgb(255, 254, 213, 146);
    static Color FILL_COLOR_BET = Color.FromArgb(255, 6, 180, 200);
    static Color FILL_COLOR_VWZ = Color.FromArgb(255, 132, 223, 239);

    private bool _Result;
    /// <summary>
    /// Largest amount accepted by AddBetrag in the current parse. ParseText resets it to zero so
    /// amounts from an earlier parse cannot keep new ones from the top of the list.
    /// </summary>
    private double mMaxBetrag = 0;

    /// <summary>
    /// Set to true only by the OK button, so a caller can read it after the window closes to decide
    /// whether to use the fields.
    /// </summary>
    public bool Result { get => _Result; set => _Result = value; }

    public MibelixEPay()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Replaces the document with the clipboard text and parses it. The method returns true as soon
    /// as both an amount and an IBAN are selected; otherwise ScanEBay may rewrite the clipboard,
    /// and the text is loaded and parsed a second time.
    /// </summary>
    public bool ScanAutoEPay() {
			/// Text übernehmen
      rtbText.Document.Blocks.Clear();
      rtbText.Document.Blocks.Add(new Paragraph(new Run(Clipboard.GetText())));
      ParseText();
			if(cboBetrag.SelectedIndex >= 0 && cboIBAN.SelectedIndex >= 0)
				return true;

			// ScanEBay changes the clipboard, not the document, so the clipboard has to be read
			// again. If ScanEBay changes nothing, the second parse repeats the first.
			ScanEBay();
			rtbText.Document.Blocks.Clear();
			rtbText.Document.Blocks.Add(new Paragraph(new Run(Clipboard.GetText())));
			ParseText();
			if(cboBetrag.SelectedIndex >= 0 && cboIBAN.SelectedIndex >= 0)
				return true;

			return false;
    }

    /// <summary>
    /// Appends instead of replacing. ParseText still clears all fields and rescans the whole
    /// document, so values from the old and the new text are collected together.
    /// </summary>
    private void btnAdd_Click(object sender, RoutedEventArgs e)
    {
      try {
        /// Text übernehmen
        rtbText.Document.Blocks.Add(new Paragraph(new Run(Clipboard.GetText())));
        ParseText();
      }
      catch(Exception ex) {
        MessageBox.Show(ex.Message);
      }
    }

    private void btnReplace_Click(object sender, RoutedEventArgs e)
    {
      try {
        ScanAutoEPay();
      }
      catch(Exception ex) {
        MessageBox.Show(ex.Message);
      }
    }

    /// <summary>
    /// Clears every field and reruns all keyword searches over the whole document, in the order
    /// IBAN, BIC, recipient, purpose, amount. Errors end in a message box rather than reaching the
    /// caller.
    /// </summary>
    private void ParseText()
    {
      try {
        int ix = 0;

        mMaxBetrag = 0;
        // Comboboxen leeren
        cboEmpf.Items.Clear();
        cboIBAN.Items.Clear();
        cboBIC.Items.Clear();
        cboBetrag.Items.Clear();
        txtVWZ.Text = "";

        for(ix = 0; ix < sSearchIBAN.Length; ix++) {
          SearchString(sSearchIBAN[ix], cboIBAN, FILL_COLOR_IBAN, eTyp.Iban);
        }
        for(ix = 0; ix < sSearchBIC.Length; ix++) {
          SearchString(sSearchBIC[ix], cboBIC, FILL_COLOR_BIC, eTyp.Bic);
        }
        for(ix = 0; ix < sSearchEmpf.Length; ix++) {
          SearchString(sSearchEmpf[ix], cboEmpf, FILL_COLOR_EMPF, eTyp.Name);
        }
        for(ix = 0; ix < sSearchVWZ.Length; ix++) {
          SearchString(sSearchVWZ[ix], txtVWZ, FILL_COLOR_VWZ, eTyp.Vwz);
        }
        for(ix = 0; ix < sSearchBetrag.Length; ix++) {
          SearchString(sSearchBetrag[ix], cboBetrag, FILL_COLOR_BET, eTyp.Betrag);
        }
        SearchBetrag();
      }
      catch(Exception ex) {
        MessageBox.Show(ex.ToString(), "ParseText");
      }
    }

    /// <summary>
    /// Chooses which Extract method SearchString uses. Name and Vwz both use ExtractStringFromText
    /// and differ only in the target control.
    /// </summary>
    enum eTyp { Betrag = 1, Bic, Iban, Name, Vwz };

    /// <summary>
    /// Finds each whole-word hit of one keyword and takes a value from the text after it. striptext
    /// is the search offset: FindWordInRange sets it one past the keyword, the value's start st is
    /// added so the mark lands on the value, and the next search starts from there. Example: in
    /// "IBAN: DE…" the keyword ends at 4, striptext becomes 5, the snippet " DE…" gives st 1, and
    /// the value is marked from offset 6.
    /// </summary>
    private void SearchString(string sFeld, object objFeld, Color selColor, eTyp typ)
    {
      try {
        string sNeu = "";
        string text = "";
        int st, striptext = 0;
        string word;
        SolidColorBrush scb = null;

        TextRange searchRange = new TextRange(rtbText.Document.ContentStart, rtbText.Document.ContentEnd);
        // word receives the keyword as it is spelled in the text; it becomes the label prefix for
        // purpose entries.
        TextRange found = FindWordInRange(searchRange, sFeld, ref striptext, out word);

        while(found != null) {
          st = 0;
          sNeu = found.Text;
          if(typ == eTyp.Betrag) {
            text = ExtractBetragFromText(sNeu, out st);
          } else {
            if(typ == eTyp.Iban)
              text = ExtractIBANFromText(sNeu, out st);
            else if(typ == eTyp.Bic)
              text = ExtractBicFromText(sNeu, out st);
            else
              text = ExtractStringFromText(sNeu, out st);
            // Im Textfeld eine Bank Abkürzung gefunden
            if(sFeld == "NAME" && text.ToUpper() == "DER BANK") {
               // Keeps a "Name der Bank" line from putting "der Bank" into the recipient list.
               text = "";
            }
          }
          // With no value found, striptext stays just past the keyword and the loop searches on.
          if(text != "") {
            if(objFeld is ComboBox) {
              ComboBox cbo = objFeld as ComboBox;
              if(typ == eTyp.Betrag)
                AddBetrag(cbo, text);
              else if(!cbo.Items.Contains(text)) {
                // Each distinct value is added once and index 0 is reselected, so the earliest
                // find stays selected.
                cbo.Items.Add(text);
                cbo.SelectedIndex = 0;
              }
            }
            else {
              // Purpose entries shorter than three characters, or already present in the text box,
              // are dropped. Each new entry goes on its own line.
              if(text.Length > 2 && !txtVWZ.Text.Contains(text)) {
                if(txtVWZ.Text.Length > 0)
                  txtVWZ.AppendText("\r\n");
                if(sFeld == "KUNDENNUMMER" || sFeld == "AUFTRAGSNUMMER" || sFeld == "RECHNUNGSNUMMER")
                  txtVWZ.AppendText(word + ": ");
                txtVWZ.AppendText(text);
              }
            }
            /// Fundstelle farblich markieren
            striptext = striptext + st;
            // Offsets count from the start of the whole search range, and the mark covers the
            // value plus one more character.
            TextPointer start = GetTextPositionAtOffset(searchRange.Start, striptext);
            TextPointer end = GetTextPositionAtOffset(searchRange.Start, striptext + text.Length + 1);
            TextRange range = new TextRange(start, end);
            scb = new SolidColorBrush(selColor);
            if(scb != null)
              range.ApplyPropertyValue(TextElement.BackgroundProperty, scb);
          }
          found = FindWordInRange(searchRange, sFeld, ref striptext, out word);
        }
      }
      catch(Exception ex) {
        MessageBox.Show("Feld=" + sFeld + "\nFehler:\n" + ex.ToString(), "SearchString");
      }
    }

    /// <summary>
    /// Returns the first run of digits with its dots and commas, and sets Start to its index. A
    /// single digit followed by another character is dropped and the scan goes on; a longer run
    /// ends at the first other character. The run is kept if it starts before index 20 and holds a
    /// separator, or starts before index 5 without one. Example: " 5 x 12,00" drops "5" and returns
    /// "12,00" with Start 5.
    /// </summary>
    private string ExtractBetragFromText(string sInhalt, out int Start)
    {
      string text = "", sErg = "";

      Start = -1;
      bool CommaDot = false;
      /// Text vor evt. Schlüsselwörtern entfernen 
      for(int ix = 0; ix < sInhalt.Length; ix++) {
        switch(sInhalt[ix]) {
          case '1':
          case '2':
          case '3':
          case '4':
          case '5':
          case '6':
          case '7':
          case '8':
          case '9':
          case '0':
            if(Start < 0)
              Start = ix;
            text = text + sInhalt[ix];
            break;
          // Separators before the first digit are ignored, so punctuation such as the dot in "Nr."
          // cannot start a number.
          case '.':
          case ',':
            if(Start >= 0) {
              text = text + sInhalt[ix];
              CommaDot = true;
            }
            break;
          default:
            if(Start > -1) {
              if(text.Length > 1) {
                ix = sInhalt.Length;
              } else {
                Start = -1;
                text = "";
              }
            }
            break;
        }
      }
      if(Start >= 0 && Start < 20 && CommaDot)
        sErg = text;
      else if(Start >= 0 && Start < 5)
        sErg = text;

      return sErg;
    }

    /// <summary>
    /// Returns the text from the first letter or digit up to the first character IsEndOfWord treats
    /// as a word end, with Start at its index. Spaces do not end the value, so ": Firma
    /// Beispiel\r\n" gives "Firma Beispiel" with Start 2, ended by the line break.
    /// </summary>
    private string ExtractStringFromText(string sInhalt, out int Start)
    {
      string text = "";
      Start = -1;
      int iEnd = -1;

      /// Text vor evt. Schlüsselwörtern entfernen 
      for(int ix = 0; ix < sInhalt.Length; ix++) {
        if(Start == -1) {
          // The range '0' to 'z' also admits characters such as ';', '@', '[' and '_'. Only ':' is
          // excluded, so the colon after a keyword is skipped; 'ß' cannot start a value.
          if(sInhalt[ix] >= '0' && sInhalt[ix] <= 'z' && sInhalt[ix] != ':') {
            Start = ix;
          } else if(sInhalt[ix] == 'Ä' || sInhalt[ix] == 'Ö' || sInhalt[ix] == 'Ü' || sInhalt[ix] == 'ä' || sInhalt[ix] == 'ö' || sInhalt[ix] == 'ü') {
            Start = ix;
          }
        } else { // Ende des Strings ermitteln
          if(IsEndOfWord(sInhalt[ix])) {
            // A dot or hyphen ends the value only when the next character is also a word end or
            // when it is the last character, so "Meier-Schulz" stays whole.
            if(sInhalt[ix] == '.' || sInhalt[ix] == '-') {
              if(ix < sInhalt.Length-1) {
                if(IsEndOfWord(sInhalt[ix+1])) {
                  iEnd = ix;
                  break;
                }
              } else {
                iEnd = ix;
                break;
              }
            } else {
              iEnd = ix;
              break;
            }
          }
        }
      }
      if(Start > -1) {
        // Without an end character, the whole snippet is taken only when it is 17 to 49 characters
        // long.
        if(iEnd == -1) { // kein Ende gefunden
          if(sInhalt.Length > 16 && sInhalt.Length < 50)
            iEnd = sInhalt.Length;
        }
      }
      if(iEnd > -1 && iEnd < 50)
        text = sInhalt.Substring(Start, iEnd - Start);

      return text;
    }

    /// <summary>
    /// Returns the first token that begins with two uppercase letters and ends at the first
    /// IsEndOfWordWithSpace character, so a space ends it. Only tokens of exactly 8 or 11
    /// characters, the two BIC lengths, are kept. Example: ": ABCDEFGHXXX\r\n" gives Start 2, End
    /// 13 and an 11-character result.
    /// </summary>
    private string ExtractBicFromText(string sInhalt, out int Start)
    {
      string text = "";
      Start = -1;
      int End = -1;

      /// Text vor evt. Schlüsselwörtern entfernen 
      for(int ix = 0; ix < sInhalt.Length; ix++) {
        if(Start == -1) {
          if(sInhalt[ix] >= 'A' && sInhalt[ix] <= 'Z') {
            if(ix + 1 < sInhalt.Length && sInhalt[ix + 1] >= 'A' && sInhalt[ix + 1] <= 'Z') {
              Start = ix;
            }
          }
        } else { // Ende des Strings ermitteln
          if(IsEndOfWordWithSpace(sInhalt[ix])) {  
            End = ix;
            break;
          }
        }
      }
      if(Start > -1) {
        // A token that runs to the snippet's end counts only for snippets of 8 to 11 characters,
        // and End minus Start must still be 8 or 11.
        if(End == -1) { // kein Ende gefunden
          if(sInhalt.Length > 7 && sInhalt.Length < 12)
            End = sInhalt.Length;
        }
      }
      if(End - Start == 8 || End - Start == 11)
        text = sInhalt.Substring(Start, End - Start);

      return text;
    }

    /// <summary>
    /// Returns the text from the first pair of uppercase letters to the first IsEndOfWord
    /// character. Spaces are kept, so grouped IBANs keep their blanks. The loop stops before the
    /// last character so ix + 1 stays in range. End is an index in the snippet and must lie between
    /// 11 and 34. Example: ": " plus a 27-character grouped German IBAN and "\r\n" gives Start 2
    /// and End 29.
    /// </summary>
    private string ExtractIBANFromText(string sInhalt, out int Start)
    {
      string text = "";
      Start = -1;
      int End = -1;

      /// Text vor evt. Schlüsselwörtern entfernen 
      for(int ix = 0; ix < sInhalt.Length-1; ix++) {
        if(Start == -1) {
          if(sInhalt[ix] >= 'A' && sInhalt[ix] <= 'Z') {
            if(sInhalt[ix + 1] >= 'A' && sInhalt[ix + 1] <= 'Z') {
              Start = ix;
            }
          }
        } else { // Ende des Strings ermitteln
          if(IsEndOfWord(sInhalt[ix])) {
            End = ix;
            break;
          }
          // Once more than 16 characters follow Start, each space is a possible end. If the text
          // up to it passes SepaCheck.IsIBAN, the value stops there, which keeps a following word
          // on the same line out of the result.
          if(sInhalt[ix] == ' ' && ix > Start+16) {
            string sn = sInhalt.Substring(Start, ix - Start);
            if(Mibelix.Banco.Sepa.SepaCheck.IsIBAN(sn)) {
              End = ix;
              break;
            }
          }
        }
      }
      if(Start > -1) {
        if(End == -1) { // kein Ende gefunden
          // Without an end character, the whole snippet is taken if it is 17 to 34 characters
          // long.
          if(sInhalt.Length > 16 && sInhalt.Length < 35)
            End = sInhalt.Length;
        }
      }
      if(End > 10 && End < 35)
        text = sInhalt.Substring(Start, End - Start);

      return text;
    }

    private void SearchBetrag()
    {
      int ndx = -1;
      TextRange searchRange = new TextRange(rtbText.Document.ContentStart, rtbText.Document.ContentEnd);

      string sInhalt = searchRange.Text;
      sInhalt = sInhalt.Replace('.', ',');
      ndx = sInhalt.IndexOf(',');
      if(ndx > 0) {
      }
    }

    /// <summary>
    /// Turns a lone dot into a comma, parses the amount with BetragWert and keeps it only between 0
    /// and 1,000,000 exclusive. A new maximum is inserted at index 0 and anything else is appended,
    /// so the selected first entry always holds the largest amount of this parse. Duplicates are
    /// not filtered. Example: "12.50" becomes "12,50", while "1.234,56" keeps its dot.
    /// </summary>
    private void AddBetrag(ComboBox cbo, string Betrag)
    {
      double betrag;

      if(!Betrag.Contains(',') && Betrag.Contains('.'))
        Betrag = Betrag.Replace('.', ',');
      betrag = Mibelix.Banco.Procs.MibelixProcs.BetragWert(Betrag);
      if(betrag > 0 && betrag < 1000000) {
        if(betrag > mMaxBetrag) {
          mMaxBetrag = betrag;
          cbo.Items.Insert(0, Betrag);
        } else {
          cbo.Items.Add(Betrag);
        }
        cbo.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Searches run by run from position, marks the word, and returns up to 40 characters after it.
    /// position is left three characters past the match start for the next call.
    /// </summary>
    TextRange _old_FindWordFromPosition(ref TextPointer position, string word)
    {
      string textRun = "";
      while(position != null) {
        if(position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text) {
          textRun = position.GetTextInRun(LogicalDirection.Forward);
          int ndx = textRun.IndexOf(word, StringComparison.InvariantCultureIgnoreCase);
          int ix = ndx + word.Length;
          if(ix >= textRun.Length)
            ix = textRun.Length - 1;
          if(ndx >= 0 && IsEndOfWordWithSpace(textRun[ix])) {
            TextPointer start = position.GetPositionAtOffset(ndx);
            TextPointer end = start.GetPositionAtOffset(word.Length);
            TextRange range = new TextRange(start, end);
            range.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(FILL_COLOR_WORD));

            int n = ndx + word.Length+1;
            int n1 = textRun.Length - n;
            if(n1 > 40)
              n1 = 40;

            TextPointer dest = start.GetPositionAtOffset(3);
            TextPointer dest1 = end.GetPositionAtOffset(n1);
            position = dest;
            return new TextRange(dest, dest1);
          }
        }
        position = position.GetNextContextPosition(LogicalDirection.Forward);
      }
      return null;
    }

    /// <summary>
    /// Looks for word in range.Text from position. The characters on both sides must be word ends
    /// as IsEndOfWordWithSpace defines them, or the match must sit at the very start. A hit is
    /// marked grey, its spelling goes to foundFeld, position moves one past it, and up to 50
    /// following characters are returned. A rejected match moves position past itself and the
    /// search repeats; null means no further hit.
    /// </summary>
    TextRange FindWordInRange(TextRange range, string word, ref int position, out string foundFeld)
    {
      foundFeld = "";

      int ndx = 0;
      do {
        ndx = range.Text.IndexOf(word, position, StringComparison.InvariantCultureIgnoreCase);
        int ix = ndx + word.Length;
        // Clamping keeps the index valid when the keyword ends the text; the last character is
        // checked instead.
        if(ix >= range.Text.Length)
          ix = range.Text.Length - 1;
        if(ndx >= 0 && IsEndOfWordWithSpace(range.Text[ix])) {
          if(ndx == 0 || IsEndOfWordWithSpace(range.Text[ndx - 1])) {
            TextPointer start = GetTextPositionAtOffset(range.Start, ndx);
            TextRange range1 = new TextRange(start, GetTextPositionAtOffset(start, word.Length));
            foundFeld = range1.Text;
            range1.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(FILL_COLOR_WORD));

            int n = ndx + word.Length + 1;
            int n1 = range.Text.Length - n;
            if(n1 > 50)
              n1 = 50;

            TextPointer dest = GetTextPositionAtOffset(range.Start, n);
            TextRange dest1 = new TextRange(dest, GetTextPositionAtOffset(dest, n1));
            position = n;
            return dest1;
          }
        }
        if(ndx >= 0)
          position = ix;
      } while(ndx >= 0 && position < range.Text.Length - word.Length);

      return null;
    }

    /// <summary>
    /// Walks characterCount characters forward, counting only characters inside text runs and
    /// skipping element boundaries. If the document ends first, the last reachable position is
    /// returned instead of null.
    /// </summary>
    TextPointer GetTextPositionAtOffset(TextPointer position, int characterCount)
    {
      while(position != null) {
        if(position.GetPointerContext(LogicalDirection.Forward) ==
          TextPointerContext.Text) 
        {

          int count = position.GetTextRunLength(LogicalDirection.Forward);
          if(characterCount <= count) {
            return position.GetPositionAtOffset(characterCount);
          }

          characterCount -= count;
        }

        TextPointer nextContextPosition =
          position.GetNextContextPosition(LogicalDirection.Forward);
        if(nextContextPosition == null)
          return position;

        position = nextContextPosition;
      }
      return position;
    }

    /// <summary>
    /// Word ends for values: control characters and anything above 'z' except umlauts and ß, plus !
    /// " # * + , - . : ; &lt; = &gt; ?. Space, letters, digits and characters such as $ % &amp; ( )
    /// / @ do not end a word.
    /// </summary>
    private bool IsEndOfWord(char c)
    {
      bool ret = false;

      if(c == 'Ä' || c == 'Ö' || c == 'Ü' || c == 'ß' || c == 'ä' || c == 'ö' || c == 'ü' || (c >= ' ' && c <= 'z'))
        ;
      else
        ret = true;
      if((c > ' ' && c < '$') || (c > ')' && c < '/')) 
        ret = true;
      else if(c > '9' && c < '@') 
        ret = true;
      return ret;
    }

    /// <summary>
    /// Stricter test used for keywords and BICs. Anything below '0', including space and line
    /// breaks, counts as a word end, as does anything above 'z' except umlauts and ß, plus : ; &lt;
    /// = &gt; ?.
    /// </summary>
    private bool IsEndOfWordWithSpace(char c)
    {
      bool ret = false;

      if((c >= '0' && c <= 'z') || (c == 'ß' || c == 'ä' || c == 'ö' || c == 'ü' || c == 'Ä' || c == 'Ö' || c == 'Ü'))
        ;
      else
        ret = true;
      if(c > '9' && c < '@')
          ret = true;

      return ret;
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      Result = true;
      this.Close();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
		}

		/// <summary>
		/// Colours the field labels like their highlights, then scans the clipboard right away; the
		/// result of ScanAutoEPay is ignored here.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      try {
        lblBetrag.Background = new SolidColorBrush(FILL_COLOR_BET);
        lblBIC.Background = new SolidColorBrush(FILL_COLOR_BIC);
        lblEmpf.Background = new SolidColorBrush(FILL_COLOR_EMPF);
        lblIBAN.Background = new SolidColorBrush(FILL_COLOR_IBAN);
        lblVWZ.Background = new SolidColorBrush(FILL_COLOR_VWZ);

        ScanAutoEPay();
      }
      catch(Exception ex) {
       MessageBox.Show(ex.ToString(), "Window_Loaded");
      }
    }

    /// <summary>
    /// The context menu commands copy the current selection into a field. The purpose command
    /// appends it with no separator.
    /// </summary>
    private void mnuName_Click(object sender, RoutedEventArgs e)
    {
      cboEmpf.Text = rtbText.Selection.Text;
    }

    private void mnuVwz_Click(object sender, RoutedEventArgs e)
    {
      txtVWZ.AppendText(rtbText.Selection.Text);
    }

    private void mnuBetrag_Click(object sender, RoutedEventArgs e)
    {
      cboBetrag.Text = rtbText.Selection.Text;
    }

    private void mnuBic_Click(object sender, RoutedEventArgs e)
    {
      cboBIC.Text = rtbText.Selection.Text;
    }

    private void mnuIban_Click(object sender, RoutedEventArgs e)
    {
      cboIBAN.Text = rtbText.Selection.Text;
    }

    /// <summary>
    /// Appends the PDF text and reparses. Empty text, as after a cancelled dialog or a read error,
    /// leaves the document untouched.
    /// </summary>
    private void btnPdfAdd_Click(object sender, RoutedEventArgs e)
    {
      try {
        string text = PdfRead();
        if(!string.IsNullOrEmpty(text)) {
          rtbText.Document.Blocks.Add(new Paragraph(new Run(text)));
          ParseText();
        }
      }
      catch(Exception ex) {
        MessageBox.Show(ex.Message);
      }
    }

    /// <summary>
    /// The old text is cleared only when new text was actually read.
    /// </summary>
    private void btnPdfReplace_Click(object sender, RoutedEventArgs e)
    {
      try {
        string text = PdfRead();
        if(!string.IsNullOrEmpty(text)) {
          /// vorhandenen Text löschen
          rtbText.Document.Blocks.Clear();

          /// Text übernehmen
          rtbText.Document.Blocks.Add(new Paragraph(new Run(text)));
          ParseText();
        }
      }
      catch(Exception ex) {
        MessageBox.Show(ex.Message);
      }
    }

    /// <summary>
    /// Returns the text extracted from the chosen file, or an empty string if the dialog is
    /// cancelled or reading fails. Errors are shown here, so callers only test for empty or null
    /// text.
    /// </summary>
    private string PdfRead()
    {
      try {
        Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
        ofd.DefaultExt = "*.pdf";
        bool? dlgres = ofd.ShowDialog();
        if(dlgres == true) {
          return PdfExtractor.Main.extractPdfFile(ofd.FileName);
        }
        return "";
      }
      catch(Exception ex) {
        MessageBox.Show(ex.Message, "PDF Read");
        return "";
      }
    }

    /// <summary>
    /// EBay Überweisung
    /// </summary>
    private void ScanEBay()
		{
			// Acts only when "Empfänger", "Betrag" and "IBAN" each begin a line, meaning they
			// stand at the start of the text or after a control character; the last two must also
			// lie past index 1. A space is then inserted after each label, so FindWordInRange,
			// which needs a word end after a keyword, can match where label and value run
			// together. The result is written back to the clipboard because ScanAutoEPay reads it
			// again.
			string text = Clipboard.GetText();
			int istart = text.IndexOf("Empfänger");
			if(istart == 0 || (istart > 1 && text[istart - 1] < ' ')) {
				int idbetr = text.IndexOf("Betrag");
				if(idbetr > 1 && text[idbetr - 1] < ' ') {
					int idiban = text.IndexOf("IBAN");
					if(idiban > 1 && text[idiban - 1] < ' ') {
						// Each insertion shifts later indices by one. Example: with labels at 0,
						// 20 and 40, the space at 9 moves "Betrag" to 21 and IBAN to 41; the space
						// after "Betrag" then moves IBAN to 42.
						text = text.Insert(istart + "Empfänger".Length, " ");
						if(idbetr > istart)
							idbetr++;
						text = text.Insert(idbetr + "Betrag".Length, " ");
						if(idiban > istart)
							idiban++;
						if(idiban > idbetr)
							idiban++;
						text = text.Insert(idiban + "IBAN".Length, " ");
						Clipboard.SetText(text);
					}
				}
			}
		}
	}
}
