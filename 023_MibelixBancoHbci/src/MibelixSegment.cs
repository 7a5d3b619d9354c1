/*
 * One HBCI segment is split into data elements and group elements, and the raw text is kept for
 * ToString. Names are resolved through a static table keyed by segment ID or by "ID:version".
 * Position turns a name into an element index and Beschreibung turns it into the order of its
 * group elements. Because the ref constructor advances the caller's index, MibelixBPD.Parse can
 * read one segment after another from a single string.
 */
using System.Collections.Generic;
using System.Text;

namespace Mibelix.Banco.Hbci
{
    /// <summary>
    /// Ein Segment einer HBCI-Nachricht: Datenelemente durch '+', Gruppendatenelemente durch ':'
    /// getrennt, ein Apostroph beendet das Segment. '?' hebt die Bedeutung des folgenden Zeichens
    /// auf, "@n@" leitet n Zeichen binärer Daten ein. Die Namen der Elemente (GetValue) kommen aus
    /// der Beschreibung des Segments nach Kennung und Version; das erste Element ist der Segmentkopf.
    /// </summary>
    public class MibelixSegment
    {
        List<MibelixElement> m_Elemente = new List<MibelixElement>();
        string m_Text = "";

        public List<MibelixElement> Elemente { get { return m_Elemente; } }

        /// <summary>
        /// Only the first segment in the decoded text is read. Anything after the first apostrophe
        /// is ignored.
        /// </summary>
        public MibelixSegment(byte[] data) : this(Encoding.UTF8.GetString(data))
        {
        }

        public MibelixSegment(string data)
        {
            int pos = 0;
            Parse(data, ref pos);
        }

        /// <summary>
        /// Liest ein Segment ab pos; pos steht danach hinter dem Segmentende.
        /// </summary>
        internal MibelixSegment(string data, ref int pos)
        {
            // pos is shared with the caller. After the call it points just past the apostrophe, or
            // at the end of the data, so the next segment can start there.
            Parse(data, ref pos);
        }

        public string Kennung
        {
            // This is the first group element of the header, for example "HIBPA" from
            // "HIBPA:5:3+…".
            get { return GetValue(Elements.Segmentkopf, SubElements.Segmentkennung); }
        }

        public int Version
        {
            get
            {
                int v;
                // A missing or non-numeric version gives 0. Definition then finds no versioned key
                // and falls back to the plain ID.
                int.TryParse(GetValue(Elements.Segmentkopf, SubElements.Segmentversion), out v);
                return v;
            }
        }

        #region Zugriff über die Namen

        /// <summary>
        /// Wert des Elements, "" wenn das Segment es nicht enthält.
        /// </summary>
        public string GetValue(Elements element)
        {
            int i = Position(element);
            // A segment shorter than its description returns "" rather than throwing, so optional
            // trailing elements may be left out.
            return i >= 0 && i < m_Elemente.Count ? m_Elemente[i].Value : "";
        }

        public string GetValue(Elements element, SubElements subElement)
        {
            int i = Position(element);
            if (i < 0 || i >= m_Elemente.Count) return "";
            return GetSubElement(m_Elemente[i], element, subElement).Value;
        }

        /// <summary>
        /// Das Element und alle folgenden, für Elemente, die sich bis zum Segmentende wiederholen.
        /// </summary>
        public List<MibelixElement> ElementeFrom(Elements element)
        {
            // The range runs from the named element to the segment end. For HIBPA,
            // UnterstuetzteHBCIVersionen is entry 6 (the header is 0), so the range also takes in
            // MaxNachrichtengroesse and later elements.
            int i = Position(element);
            if (i < 0 || i >= m_Elemente.Count) return new List<MibelixElement>();
            return m_Elemente.GetRange(i, m_Elemente.Count - i);
        }

        /// <summary>
        /// Das Gruppendatenelement subElement in el, das nach der Beschreibung von element
        /// aufgebaut ist; ein leeres, wenn es fehlt.
        /// </summary>
        public MibelixElement GetSubElement(MibelixElement el, Elements element, SubElements subElement)
        {
            SubElements[] subs = Beschreibung(element);
            // The group element's index in the description is its index inside el. For
            // Kontoverbindung, Kreditinstitutcode is at 3.
            int i = subs == null ? -1 : System.Array.IndexOf(subs, subElement);
            // An empty element instead of null lets callers read .Value without checking.
            if (i < 0 || i >= el.SubElemente.Count) return new MibelixElement("");
            return el.SubElemente[i];
        }

        int Position(Elements element)
        {
            // The header is answered without Definition. Definition itself reads Kennung and
            // Version through this path, and without the shortcut the two would call each other
            // endlessly.
            if (element == Elements.Segmentkopf) return 0;
            Def[] defs = Definition();
            if (defs == null) return -1;
            for (int i = 0; i < defs.Length; i++)
            {
                // The offset of 1 skips the header, which the description tables leave out.
                if (defs[i].Element == element) return i + 1;
            }
            return -1;
        }

        SubElements[] Beschreibung(Elements element)
        {
            if (element == Elements.Segmentkopf) return s_Kopf;
            Def[] defs = Definition();
            if (defs == null) return null;
            foreach (Def d in defs)
            {
                if (d.Element == element) return d.Subs;
            }
            return null;
        }

        Def[] Definition()
        {
            Def[] defs;
            // The versioned key wins, so HIUPD version 4 uses "HIUPD:4". Any other HIUPD version,
            // such as 6, falls back to "HIUPD".
            if (s_Segmente.TryGetValue(Kennung + ":" + Version, out defs)) return defs;
            return s_Segmente.TryGetValue(Kennung, out defs) ? defs : null;
        }

        #endregion

        public override string ToString()
        {
            return m_Text;
        }

        #region Parser

        void Parse(string data, ref int pos)
        {
            int start = pos;
            List<MibelixElement> subs = new List<MibelixElement>();
            StringBuilder sb = new StringBuilder();
            while (pos < data.Length)
            {
                char c = data[pos];
                // An escaped character is taken as plain text; "?+" gives "+" inside a value. A
                // '?' as the very last character falls through and is kept as is.
                if (c == '?' && pos + 1 < data.Length)
                {
                    sb.Append(data[pos + 1]);
                    pos += 2;
                    continue;
                }
                if (c == '@')
                {
                    // binäre Daten: "@Länge@" und genau so viele Zeichen, ohne Trennzeichen darin
                    int ende = data.IndexOf('@', pos + 1);
                    int len;
                    // For "@3@abc", ende points to the second '@', len is 3 and "abc" is appended
                    // unread. If the length is malformed, negative or runs past the data, the '@'
                    // is treated as an ordinary character.
                    if (ende > pos && int.TryParse(data.Substring(pos + 1, ende - pos - 1), out len) && len >= 0 && ende + 1 + len <= data.Length)
                    {
                        sb.Append(data, ende + 1, len);
                        pos = ende + 1 + len;
                        continue;
                    }
                }
                // pos is advanced before the break, so the apostrophe belongs to this segment and
                // is not read again.
                pos++;
                if (c == '\'')
                {
                    break;
                }
                if (c == ':')
                {
                    subs.Add(new MibelixElement(sb.ToString()));
                    sb.Length = 0;
                }
                else if (c == '+')
                {
                    // '+' closes both the pending group element and the data element, then starts
                    // a new group list.
                    subs.Add(new MibelixElement(sb.ToString()));
                    sb.Length = 0;
                    m_Elemente.Add(new MibelixElement(subs));
                    subs = new List<MibelixElement>();
                }
                else
                {
                    sb.Append(c);
                }
            }
            // The last pending value is flushed after the loop. For example, "HIUPA:4:2+123'"
            // gives [HIUPA,4,2] and [123]. Even empty input yields one element with one empty
            // group element.
            subs.Add(new MibelixElement(sb.ToString()));
            m_Elemente.Add(new MibelixElement(subs));
            // The raw text, terminating apostrophe included, keeps its escapes and binary markers.
            m_Text = data.Substring(start, pos - start);
        }

        #endregion

        #region Beschreibung der Segmente

        class Def
        {
            public Elements Element;
            public SubElements[] Subs;
        }

        static Def E(Elements element, params SubElements[] subs)
        {
            // With no group names given, the element is read as a single value (Wert) at index 0.
            return new Def { Element = element, Subs = subs.Length == 0 ? new[] { SubElements.Wert } : subs };
        }

        /// <summary>
        /// Header order fixes Segmentversion at index 2 in every segment.
        /// </summary>
        static readonly SubElements[] s_Kopf = { SubElements.Segmentkennung, SubElements.Segmentnummer, SubElements.Segmentversion, SubElements.Bezugssegment };

        /// <summary>
        /// These shared descriptions are reused by all three HIUPD variants, so changing one
        /// changes each version.
        /// </summary>
        static readonly Def s_Kontoverbindung = E(Elements.Kontoverbindung, SubElements.Kontonummer, SubElements.Unterkontomerkmal, SubElements.Laenderkennzeichen, SubElements.Kreditinstitutcode);
        static readonly Def s_Kontolimit = E(Elements.Kontolimit, SubElements.Limitart, SubElements.Limitbetragswert, SubElements.Limitbetragswaehrung, SubElements.Limittage);
        static readonly Def s_ErlaubteGV = E(Elements.ErlaubteGeschaeftsvorfaelle, SubElements.Geschaeftsvorfall, SubElements.MinAnzahlSignaturen, SubElements.Limitart, SubElements.Limitbetragswert, SubElements.Limitbetragswaehrung, SubElements.Limittage);

        /// <summary>
        /// Elemente hinter dem Segmentkopf, nach Kennung ("HIUPD") oder Kennung und Version ("HIUPD:4").
        /// </summary>
        static readonly Dictionary<string, Def[]> s_Segmente = new Dictionary<string, Def[]>
        {
            { "HIBPA", new[] { E(Elements.BPDVersion), E(Elements.Kreditinstitut, SubElements.Laenderkennzeichen, SubElements.Kreditinstitutcode),
                               E(Elements.Kreditinstitutbezeichnung), E(Elements.AnzahlGeschaeftsvorfallsarten),
                               E(Elements.UnterstuetzteSprachen, SubElements.UnterstuetzteSprache),
                               E(Elements.UnterstuetzteHBCIVersionen, SubElements.UnterstuetzteHBCIVersion), E(Elements.MaxNachrichtengroesse) } },
            { "HIUPA", new[] { E(Elements.Kundenid), E(Elements.UPDVersion), E(Elements.UPDVerwendung), E(Elements.Benutzername), E(Elements.Erweiterung) } },
            { "HIUPD", new[] { s_Kontoverbindung, E(Elements.IBAN), E(Elements.Kundenid), E(Elements.Kontoart), E(Elements.Kontowaehrung),
                               E(Elements.NameEins), E(Elements.NameZwei), E(Elements.Kontoproduktbezeichnung), s_Kontolimit, s_ErlaubteGV } },
            { "HIUPD:5", new[] { s_Kontoverbindung, E(Elements.Kundenid), E(Elements.Kontoart), E(Elements.Kontowaehrung),
                               E(Elements.NameEins), E(Elements.NameZwei), E(Elements.Kontoproduktbezeichnung), s_Kontolimit, s_ErlaubteGV } },
            { "HIUPD:4", new[] { s_Kontoverbindung, E(Elements.Kundenid), E(Elements.Kontowaehrung),
                               E(Elements.NameEins), E(Elements.NameZwei), E(Elements.Kontoproduktbezeichnung), s_Kontolimit, s_ErlaubteGV } },
        };

        #endregion
    }

    /// <summary>
    /// Datenelement eines Segments: seine Gruppendatenelemente und sein Wert (ohne Aufhebungszeichen;
    /// bei einer Gruppe die Werte durch ':' verbunden).
    /// </summary>
    public class MibelixElement
    {
        List<MibelixElement> m_SubElemente = new List<MibelixElement>();

        public MibelixElement(string value)
        {
            Value = value;
        }

        internal MibelixElement(List<MibelixElement> subElemente)
        {
            m_SubElemente = subElemente;
            // Escapes are already resolved here. A value joined with ':' can therefore differ from
            // the raw text, and it cannot be split again reliably if a value contained ':'.
            Value = string.Join(":", subElemente.ConvertAll(s => s.Value));
        }

        public string Value { get; set; }

        public List<MibelixElement> SubElemente { get { return m_SubElemente; } }

        public override string ToString()
        {
            return Value;
        }
    }
}
