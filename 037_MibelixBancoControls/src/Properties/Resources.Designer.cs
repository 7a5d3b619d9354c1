//------------------------------------------------------------------------------
// Stark typisierte Ressourcenklasse zu Resources.resx (Symbole der Menüleiste).
//------------------------------------------------------------------------------

namespace Mibelix.Banco.Controls.Properties
{
    using System.Drawing;

    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Mibelix.Banco.Controls.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap abruf => (Bitmap)ResourceManager.GetObject("abruf", resourceCulture);
        internal static Bitmap anpassen => (Bitmap)ResourceManager.GetObject("anpassen", resourceCulture);
        internal static Bitmap archivieren => (Bitmap)ResourceManager.GetObject("archivieren", resourceCulture);
        internal static Bitmap aufträge => (Bitmap)ResourceManager.GetObject("aufträge", resourceCulture);
        internal static Bitmap aufträge1 => (Bitmap)ResourceManager.GetObject("aufträge1", resourceCulture);
        internal static Bitmap auslandsueberweisung => (Bitmap)ResourceManager.GetObject("auslandsueberweisung", resourceCulture);
        internal static Bitmap auslandsueberweisung1 => (Bitmap)ResourceManager.GetObject("auslandsueberweisung1", resourceCulture);
        internal static Bitmap auswertung => (Bitmap)ResourceManager.GetObject("auswertung", resourceCulture);
        internal static Bitmap baufinanzierung => (Bitmap)ResourceManager.GetObject("baufinanzierung", resourceCulture);
        internal static Bitmap beenden => (Bitmap)ResourceManager.GetObject("beenden", resourceCulture);
        internal static Bitmap beenden1 => (Bitmap)ResourceManager.GetObject("beenden1", resourceCulture);
        internal static Bitmap benutzer_aendern => (Bitmap)ResourceManager.GetObject("benutzer_aendern", resourceCulture);
        internal static Bitmap benutzer_minus => (Bitmap)ResourceManager.GetObject("benutzer_minus", resourceCulture);
        internal static Bitmap benutzer_minus1 => (Bitmap)ResourceManager.GetObject("benutzer_minus1", resourceCulture);
        internal static Bitmap benutzer_plus => (Bitmap)ResourceManager.GetObject("benutzer_plus", resourceCulture);
        internal static Bitmap benutzer_plus1 => (Bitmap)ResourceManager.GetObject("benutzer_plus1", resourceCulture);
        internal static Bitmap benutzer_wechseln => (Bitmap)ResourceManager.GetObject("benutzer_wechseln", resourceCulture);
        internal static Bitmap benutzer_wechseln1 => (Bitmap)ResourceManager.GetObject("benutzer_wechseln1", resourceCulture);
        internal static Bitmap budgetplanung => (Bitmap)ResourceManager.GetObject("budgetplanung", resourceCulture);
        internal static Bitmap budgetplanung1 => (Bitmap)ResourceManager.GetObject("budgetplanung1", resourceCulture);
        internal static Bitmap colors => (Bitmap)ResourceManager.GetObject("colors", resourceCulture);
        internal static Bitmap colors1 => (Bitmap)ResourceManager.GetObject("colors1", resourceCulture);
        internal static Bitmap datenrücksicherung => (Bitmap)ResourceManager.GetObject("datenrücksicherung", resourceCulture);
        internal static Bitmap datenrücksicherung1 => (Bitmap)ResourceManager.GetObject("datenrücksicherung1", resourceCulture);
        internal static Bitmap datensicherung => (Bitmap)ResourceManager.GetObject("datensicherung", resourceCulture);
        internal static Bitmap datensicherung1 => (Bitmap)ResourceManager.GetObject("datensicherung1", resourceCulture);
        internal static Bitmap dauerauftrag => (Bitmap)ResourceManager.GetObject("dauerauftrag", resourceCulture);
        internal static Bitmap dauerauftrag1 => (Bitmap)ResourceManager.GetObject("dauerauftrag1", resourceCulture);
        internal static Bitmap demodaten => (Bitmap)ResourceManager.GetObject("demodaten", resourceCulture);
        internal static Bitmap depot => (Bitmap)ResourceManager.GetObject("depot", resourceCulture);
        internal static Bitmap depot1 => (Bitmap)ResourceManager.GetObject("depot1", resourceCulture);
        internal static Bitmap depot_chart => (Bitmap)ResourceManager.GetObject("depot_chart", resourceCulture);
        internal static Bitmap depot_chart1 => (Bitmap)ResourceManager.GetObject("depot_chart1", resourceCulture);
        internal static Bitmap empfaenger => (Bitmap)ResourceManager.GetObject("empfaenger", resourceCulture);
        internal static Bitmap empfaenger1 => (Bitmap)ResourceManager.GetObject("empfaenger1", resourceCulture);
        internal static Bitmap export => (Bitmap)ResourceManager.GetObject("export", resourceCulture);
        internal static Bitmap export1 => (Bitmap)ResourceManager.GetObject("export1", resourceCulture);
        internal static Bitmap Fav_Leiste => (Bitmap)ResourceManager.GetObject("Fav_Leiste", resourceCulture);
        internal static Bitmap fernwartung => (Bitmap)ResourceManager.GetObject("fernwartung", resourceCulture);
        internal static Bitmap festgeld => (Bitmap)ResourceManager.GetObject("festgeld", resourceCulture);
        internal static Bitmap festgeld1 => (Bitmap)ResourceManager.GetObject("festgeld1", resourceCulture);
        internal static Bitmap freischalt => (Bitmap)ResourceManager.GetObject("freischalt", resourceCulture);
        internal static Bitmap freistellungsauftrag => (Bitmap)ResourceManager.GetObject("freistellungsauftrag", resourceCulture);
        internal static Bitmap geldkarte => (Bitmap)ResourceManager.GetObject("geldkarte", resourceCulture);
        internal static Bitmap geplante_zahlungen => (Bitmap)ResourceManager.GetObject("geplante_zahlungen", resourceCulture);
        internal static Bitmap geplante_zahlungen1 => (Bitmap)ResourceManager.GetObject("geplante_zahlungen1", resourceCulture);
        internal static Bitmap gruppen => (Bitmap)ResourceManager.GetObject("gruppen", resourceCulture);
        internal static Bitmap handy => (Bitmap)ResourceManager.GetObject("handy", resourceCulture);
        internal static Bitmap help => (Bitmap)ResourceManager.GetObject("help", resourceCulture);
        internal static Bitmap import => (Bitmap)ResourceManager.GetObject("import", resourceCulture);
        internal static Bitmap import1 => (Bitmap)ResourceManager.GetObject("import1", resourceCulture);
        internal static Bitmap internet => (Bitmap)ResourceManager.GetObject("internet", resourceCulture);
        internal static Bitmap internet1 => (Bitmap)ResourceManager.GetObject("internet1", resourceCulture);
        internal static Bitmap kartenleser => (Bitmap)ResourceManager.GetObject("kartenleser", resourceCulture);
        internal static Bitmap kartenleser1 => (Bitmap)ResourceManager.GetObject("kartenleser1", resourceCulture);
        internal static Bitmap kartenverw => (Bitmap)ResourceManager.GetObject("kartenverw", resourceCulture);
        internal static Bitmap kategorien => (Bitmap)ResourceManager.GetObject("kategorien", resourceCulture);
        internal static Bitmap kauf_verkauf => (Bitmap)ResourceManager.GetObject("kauf_verkauf", resourceCulture);
        internal static Bitmap kauf_verkauf1 => (Bitmap)ResourceManager.GetObject("kauf_verkauf1", resourceCulture);
        internal static Bitmap konto => (Bitmap)ResourceManager.GetObject("konto", resourceCulture);
        internal static Bitmap konto1 => (Bitmap)ResourceManager.GetObject("konto1", resourceCulture);
        internal static Bitmap konto_neu => (Bitmap)ResourceManager.GetObject("konto_neu", resourceCulture);
        internal static Bitmap konto_neu1 => (Bitmap)ResourceManager.GetObject("konto_neu1", resourceCulture);
        internal static Bitmap kontoauszug => (Bitmap)ResourceManager.GetObject("kontoauszug", resourceCulture);
        internal static Bitmap kontoauszug1 => (Bitmap)ResourceManager.GetObject("kontoauszug1", resourceCulture);
        internal static Bitmap kostenstellen => (Bitmap)ResourceManager.GetObject("kostenstellen", resourceCulture);
        internal static Bitmap kostenstellen1 => (Bitmap)ResourceManager.GetObject("kostenstellen1", resourceCulture);
        internal static Bitmap lastschrift => (Bitmap)ResourceManager.GetObject("lastschrift", resourceCulture);
        internal static Bitmap lastschrift1 => (Bitmap)ResourceManager.GetObject("lastschrift1", resourceCulture);
        internal static Bitmap lastschrift_bekannt => (Bitmap)ResourceManager.GetObject("lastschrift_bekannt", resourceCulture);
        internal static Bitmap lastschrift_bekannt1 => (Bitmap)ResourceManager.GetObject("lastschrift_bekannt1", resourceCulture);
        internal static Bitmap lastschrift_wiederkehrend => (Bitmap)ResourceManager.GetObject("lastschrift_wiederkehrend", resourceCulture);
        internal static Bitmap lastschrift_wiederkehrend1 => (Bitmap)ResourceManager.GetObject("lastschrift_wiederkehrend1", resourceCulture);
        internal static Bitmap medien => (Bitmap)ResourceManager.GetObject("medien", resourceCulture);
        internal static Bitmap orderbuch => (Bitmap)ResourceManager.GetObject("orderbuch", resourceCulture);
        internal static Bitmap orderbuch1 => (Bitmap)ResourceManager.GetObject("orderbuch1", resourceCulture);
        internal static Bitmap parameter => (Bitmap)ResourceManager.GetObject("parameter", resourceCulture);
        internal static Bitmap print => (Bitmap)ResourceManager.GetObject("print", resourceCulture);
        internal static Bitmap produktinfo => (Bitmap)ResourceManager.GetObject("produktinfo", resourceCulture);
        internal static Bitmap produktinfo1 => (Bitmap)ResourceManager.GetObject("produktinfo1", resourceCulture);
        internal static Bitmap rechnerumzug => (Bitmap)ResourceManager.GetObject("rechnerumzug", resourceCulture);
        internal static Bitmap rechnungen_faellige => (Bitmap)ResourceManager.GetObject("rechnungen_faellige", resourceCulture);
        internal static Bitmap rechnungen_faellige1 => (Bitmap)ResourceManager.GetObject("rechnungen_faellige1", resourceCulture);
        internal static Bitmap rechte => (Bitmap)ResourceManager.GetObject("rechte", resourceCulture);
        internal static Bitmap regeln => (Bitmap)ResourceManager.GetObject("regeln", resourceCulture);
        internal static Bitmap regeln1 => (Bitmap)ResourceManager.GetObject("regeln1", resourceCulture);
        internal static Bitmap ruecklastschriften => (Bitmap)ResourceManager.GetObject("ruecklastschriften", resourceCulture);
        internal static Bitmap ruecklastschriften1 => (Bitmap)ResourceManager.GetObject("ruecklastschriften1", resourceCulture);
        internal static Bitmap sammellastschrift => (Bitmap)ResourceManager.GetObject("sammellastschrift", resourceCulture);
        internal static Bitmap sammellastschrift1 => (Bitmap)ResourceManager.GetObject("sammellastschrift1", resourceCulture);
        internal static Bitmap sammelueberweisung => (Bitmap)ResourceManager.GetObject("sammelueberweisung", resourceCulture);
        internal static Bitmap sammelueberweisung1 => (Bitmap)ResourceManager.GetObject("sammelueberweisung1", resourceCulture);
        internal static Bitmap sendeprotokoll => (Bitmap)ResourceManager.GetObject("sendeprotokoll", resourceCulture);
        internal static Bitmap sendeprotokoll1 => (Bitmap)ResourceManager.GetObject("sendeprotokoll1", resourceCulture);
        internal static Bitmap sofortexport => (Bitmap)ResourceManager.GetObject("sofortexport", resourceCulture);
        internal static Bitmap sofortexport1 => (Bitmap)ResourceManager.GetObject("sofortexport1", resourceCulture);
        internal static Bitmap sql => (Bitmap)ResourceManager.GetObject("sql", resourceCulture);
        internal static Bitmap suche => (Bitmap)ResourceManager.GetObject("suche", resourceCulture);
        internal static Bitmap support => (Bitmap)ResourceManager.GetObject("support", resourceCulture);
        internal static Bitmap support1 => (Bitmap)ResourceManager.GetObject("support1", resourceCulture);
        internal static Bitmap tagesgeld => (Bitmap)ResourceManager.GetObject("tagesgeld", resourceCulture);
        internal static Bitmap tagesgeld1 => (Bitmap)ResourceManager.GetObject("tagesgeld1", resourceCulture);
        internal static Bitmap terminueberweisung => (Bitmap)ResourceManager.GetObject("terminueberweisung", resourceCulture);
        internal static Bitmap terminueberweisung1 => (Bitmap)ResourceManager.GetObject("terminueberweisung1", resourceCulture);
        internal static Bitmap uebersicht => (Bitmap)ResourceManager.GetObject("uebersicht", resourceCulture);
        internal static Bitmap uebersicht2 => (Bitmap)ResourceManager.GetObject("uebersicht2", resourceCulture);
        internal static Bitmap ueberweisung => (Bitmap)ResourceManager.GetObject("ueberweisung", resourceCulture);
        internal static Bitmap ueberweisung1 => (Bitmap)ResourceManager.GetObject("ueberweisung1", resourceCulture);
        internal static Bitmap ueberweisung_wiederkehrend => (Bitmap)ResourceManager.GetObject("ueberweisung_wiederkehrend", resourceCulture);
        internal static Bitmap ueberweisung_wiederkehrend1 => (Bitmap)ResourceManager.GetObject("ueberweisung_wiederkehrend1", resourceCulture);
        internal static Bitmap umbuchung => (Bitmap)ResourceManager.GetObject("umbuchung", resourceCulture);
        internal static Bitmap umbuchung1 => (Bitmap)ResourceManager.GetObject("umbuchung1", resourceCulture);
        internal static Bitmap umsaetze => (Bitmap)ResourceManager.GetObject("umsaetze", resourceCulture);
        internal static Bitmap umsaetze1 => (Bitmap)ResourceManager.GetObject("umsaetze1", resourceCulture);
        internal static Bitmap umsatzvorschau => (Bitmap)ResourceManager.GetObject("umsatzvorschau", resourceCulture);
        internal static Bitmap umsatzvorschau1 => (Bitmap)ResourceManager.GetObject("umsatzvorschau1", resourceCulture);
        internal static Bitmap update_pruefen => (Bitmap)ResourceManager.GetObject("update_pruefen", resourceCulture);
        internal static Bitmap update_pruefen1 => (Bitmap)ResourceManager.GetObject("update_pruefen1", resourceCulture);
        internal static Bitmap zurueck => (Bitmap)ResourceManager.GetObject("zurueck", resourceCulture);
    }
}
