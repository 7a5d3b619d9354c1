/*
 * Holds a catalogue of hint-dialog templates as shared static designVorlage instances, and the
 * methods that decide whether to show one. Each template carries a headline, subtext, body text,
 * optional link and terms fields, and a formHandle; every show method passes the template and an
 * optional worker string to forms.hinweise and opens it modally. showNoticeForm opens help
 * templates every time, and opens other templates only when their handle is absent from the
 * decrypted "tutorial" registry value and they have not yet been shown in this process.
 * showWelcomeForm applies the same check, but on any error it resets that value and shows the
 * dialog anyway. setTutorialMode overwrites the value, and showNoticeFormContextMenu opens a
 * template with no checks at all.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RenlaZo.texte
{
    /// <summary>
    /// The templates are static fields, so each is one shared instance, and setting displayed on it
    /// affects every later call in the process that passes the same field.
    /// </summary>
    public class text
    {
        // Vorgaben für Texte

        public static designVorlage tWillkommen = new designVorlage
        {
            formHandle = "WIL;",
            headline = "Herzlich willkommen bei EAP-TorveZo",
            subtext = "Effizientes Forderungsmanagement für Ihre Wawi",
            mainText =
                "Es freut uns sehr, dass Sie sich für TorveZo entschieden haben. Gerne begleiten wir Sie mit Hilfetexten bei Ihren ersten Schritten. Für die Nutzung ist eine Registrierung  erforderlich.",
            tutorial = true, // Nur im Tutorialmode zeigen
            helpurl = "https://www.falkenried.example",
            helptext = "Zur Homepage"
        };

        /// <summary>
        /// helpForm is true, so showNoticeForm opens this template on every call, skipping both the
        /// registry check and the displayed flag; its empty formHandle plays no part in that
        /// branch.
        /// </summary>
        public static designVorlage SETTING_automatisierung = new designVorlage
        {
            helpForm = true,
            tutorial = false,
            headline = "Automatisierung",
            subtext = "Einstellungen für die Automatisierung",
            mainText =
                " Hier können Sie festlegen, welche Funktionen TorveZo automatisch ausführen soll. Die Einstellungen werden JTL Mandantenbezogen gespeichert und können jederzeit geändert werden.."
        };

        /// <summary>
        /// Same help-style setup as SETTING_automatisierung: showNoticeForm shows it every time and
        /// leaves displayed unchanged.
        /// </summary>
        public static designVorlage SETTING_trgExport = new designVorlage
        {
            helpForm = true,
            tutorial = false,
            headline = "Rechnungsexport",
            subtext = "Einstellungen für den Rechnungsexport",
            mainText =
                " Konfigurieren Sie den Wawi Rechnungsexport damit TorveZo auf die Rechnungen und Rechnungskorrekturen in PDF Form zugreifen kann. Diese können z.B. als Anhang der Zahlungserinnerung mit gesandt werden."
        };

        /// <summary>
        /// A help template whose body embeds &lt;b&gt; markup; that markup is part of the text
        /// handed to forms.hinweise unchanged.
        /// </summary>
        public static designVorlage SETTING_tfrist_belmefen = new designVorlage
        {
            helpForm = true,
            tutorial = false,
            headline = "Fristen",
            subtext = "Hilfe zu Fristen",
            mainText =
                " Die Einstellungen dieser Fristen sind unabhängig der JTL Mahnstufenkonfiguration. Daher müssen diese Fristen bei Verwendung einer Wawi unter der Version 1.0 konfiguriert werden. Bei Einsatz der Wawi 1.0 oder höher empfehlen wir zwingend die Konfiguration im Reiter <b>Fristen JTL-Wawi</b>."
        };

        /// <summary>
        /// A help template paired with SETTING_tfrist_belmefen; it is likewise shown on every
        /// showNoticeForm call.
        /// </summary>
        public static designVorlage SETTING_frist_jtl = new designVorlage
        {
            helpForm = true,
            tutorial = false,
            headline = "Fristen JTL-Wawi",
            subtext = "Hilfe zu Fristen JTL-Wawi",
            mainText =
                "Verwenden Sie die Mahnstufenkonfiguration aus Ihrer Wawi ab Version 1.0 oder höher. Sie können in diesen Einstellungen die Mahnstufen aus Ihrer Wawi den Funktionen von TorveZo zuordnen. Hierbei werden automatisch die Fristen aus der Wawi übernommen. "
        };

        /// <summary>
        /// The handle "DET;" is what the registry check searches for; once it appears in the
        /// decrypted value, showNoticeForm and showWelcomeForm skip this template.
        /// </summary>
        public static designVorlage tAkteneinsicht = new designVorlage
        {
            formHandle = "DET;",
            tutorial = true,
            headline = "Akteneinsicht",
            subtext = "Detaillierte Informationen zu Ihrem Auftrag",
            mainText =
                "Über die Akteneinsicht können Sie live Ihre Aufträge verfolgen. Darüber hinaus können Sie hierüber direkten Kontakt zu Ihrem persönlichen Ansprechpartner aufnehmen. In der Akteneinsicht werden Ihnen alle Dokumente wie z.B. Auskünfte, Mahn- und Korrespondenzschreiben bereitgestellt."
        };

        /// <summary>
        /// No formHandle and helpForm is false, so the non-help branch of showNoticeForm can never
        /// open it: any decrypted string Contains the empty string, and an exception there is
        /// swallowed. showNoticeFormContextMenu opens it regardless.
        /// </summary>
        public static designVorlage update = new designVorlage
        {
            headline = "Neue Version verfügbar",
            subtext = "Es ist eine neue Version von TorveZo verfügbar",
            helptext = "Hier neue Version herunterladen",
            helpurl = "https://www.falkenried.example/torvezo-jtl?download=3:torvezojtl",
            mainText = "Bitte aktualisieren Sie Ihre TorveZo Version um immer die neusten Funktionen zu erhalten"
        };

        /// <summary>
        /// The registration hint is keyed "REG;" and carries a homepage link through helpurl and
        /// helptext.
        /// </summary>
        public static designVorlage tRegistrierung = new designVorlage
        {
            formHandle = "REG;",
            headline = "Registrierung",
            subtext = "Bitte registrieren Sie Ihr Unternehmen um TorveZo verwenden zu können",
            mainText =
                "Die Registrierung muss für jede Firma, für welche Sie TorveZo verwenden möchten, durchgeführt werden. Die erste bei uns von Ihnen registrierte Firma wird als Lizenznehmer geführt. Den Aktivierungscode erhalten Sie per E-Mail zugesandt. Geben Sie hierfür Ihre Kontaktdaten in dem Reiter <b>Benutzereinstellungen</b> ein.",
            tutorial = true, // Nur im Tutorialmode zeigen
            helpurl = "https://www.falkenried.example",
            helptext = "Zur Homepage"
        };

        /// <summary>
        /// Keyed "LOG;" with no link fields, so helpurl and helptext keep their empty defaults.
        /// </summary>
        public static designVorlage tLogbuch = new designVorlage
        {
            formHandle = "LOG;",
            headline = "Logbuch",
            subtext = "Aktionshistorie",
            mainText =
                "Im Logbuch werden alle Tätigkeiten von TorveZo protokolliert.",
            tutorial = true // Nur im Tutorialmode zeigen
        };

        /// <summary>
        /// Every handle ends in ';', so the substring search matches "MU;" and not merely any text
        /// that happens to start with "MU".
        /// </summary>
        public static designVorlage tMuster = new designVorlage
        {
            formHandle = "MU;",
            headline = "Dokumentation",
            subtext = "Muster und Handbücher",
            mainText =
                "Hier können Sie jederzeit die aktuellsten Handbücher, Dokumentationen und Muster einsehen, welche online abgerufen werden. Wählen Sie hierfür die Kategorie und öffnen das Dokument mit Rechtsklick.  ",
            tutorial = true // Nur im Tutorialmode zeigen
        };

        /// <summary>
        /// Sets agb_required, agb_text, agb_url and returnValue true. These fields travel with the
        /// template to forms.hinweise and are not read in this class. Its handle is empty, so the
        /// registry branch treats it as it treats update.
        /// </summary>
        public static designVorlage amahnservice = new designVorlage
        {
            headline = "Mahnservice nicht möglich",
            subtext = "Unser Mahnservice ist nicht weltweit verfügbar.",
            mainText =
                "Es tut uns leid, leider können wir Ihnen den Mahnservice nicht in allen Ländern anbieten. Möchten Sie die direkte Inkassobearbeitung beauftragen? Die gesonderten Konditionen zu <b>Inkasso-International</b> können Sie über den nachfolgenden Link einsehen.",
            agb_required = true,
            agb_text = "Rahmenvereinbarung Inkasso-International",
            agb_url = "https://webservice.falkenried.example/agbs/InkassoInternational.pdf",
            returnValue = true,
            tutorial = false
        };

        /// <summary>
        /// Empty handle with the default tutorial value of true. As with update, it reaches the
        /// screen only through showNoticeFormContextMenu or the error path of showWelcomeForm.
        /// </summary>
        public static designVorlage workerRunning = new designVorlage
        {
            headline = "TorveZo Worker",
            subtext = "Der Worker ist in Betrieb.",
            mainText =
                "Um doppelte Beauftragungen zu verhindern ist in TorveZo die manuelle Beauftragung gesperrt, während der Worker in Betrieb ist. Bitte beenden Sie den Worker um eine manuelle Beauftragung durchzuführen."
        };

        /// <summary>
        /// Uses the same terms fields and returnValue as amahnservice; only the texts differ.
        /// </summary>
        public static designVorlage aauslandsinkasso = new designVorlage
        {
            headline = "Inkasso-International",
            subtext = "Es gelten gesonderte Konditionen für die Beauftragung.",
            mainText =
                "Bitte bestätigen Sie die Beauftragung der Inkassobearbeitung zu unseren gesonderten Konditionen, Zusatzleistung <b>Inkasso-International</b>,  welche Sie über den nachfolgenden Link einsehen können.",
            agb_required = true,
            agb_text = "Rahmenvereinbarung Inkasso-International",
            agb_url = "https://webservice.falkenried.example/agbs/InkassoInternational.pdf",
            returnValue = true,
            tutorial = false
        };

        /// <summary>
        /// Keyed "ZE1;"; the body is fixed text and the class computes nothing from it.
        /// </summary>
        public static designVorlage tzeAuftrag = new designVorlage
        {
            formHandle = "ZE1;",
            headline = "Zahlungserinnerungen",
            subtext = "Versenden Sie Zahlungserinnerungen per eMail oder Post",
            mainText =
                "Sie können Ihren säumigen Kunden eine Zahlungserinnerung per eMail auf eigenem Briefkopf (richten Sie hierzu Ihre eigene Vorlage ein) oder standardmäßig im Falkenried Design zusenden. Wahlweise ist auch der Postversand auf Falkenried Briefkopf, welcher durchaus die Zahlungsmoral steigert, möglich. Mit Wawi Version 1.0 ist das optionale Anhängen der Rechnung bei dem eMail- sowie beim Postversand integriert. Die Konditionen zum Postversand sehen Sie bitte in unserer Rahmenvereinbarung ein. Ein Muster unserer Zahlungserinnerung können Sie sich unter Dokumentationen ansehen. ",
            tutorial = true // Nur im Tutorialmode zeigen
        };

        /// <summary>
        /// Shares "ZE1;" with tzeAuftrag, so a stored "ZE1;" suppresses both. Showing one does not
        /// set the other's displayed flag.
        /// </summary>
        public static designVorlage tAuftragspruefung = new designVorlage
        {
            formHandle = "ZE1;",
            headline = "Auftragspruefung",
            subtext = "Bonitätsprüfung zu offenen Bestellungen",
            mainText =
                "Sie haben die Möglichkeit die manuelle Bonitätsprüfung zu Bestellungen, bei welchen noch keine Rechnungen erzeugt wurden, im Batchverfahren durchzuführen.",
            tutorial =
                true // Nur im Tutorialmode zeigen
        };

        /// <summary>
        /// Keyed "ZE2;", distinct from "ZE1;", so the two email and reminder hints are suppressed
        /// independently.
        /// </summary>
        public static designVorlage tZeSettings = new designVorlage
        {
            formHandle = "ZE2;",
            headline = "eMail Einstellungen",
            subtext = "Konfiguration für den eMail Versand",
            mainText =
                "Bitte richten Sie Ihr eMail Konto ein, um Zahlungserinnerungen auf diesem Weg versenden zu können. Diese Einstellung ist Firmenbezogen, so dass für jede registrierte Firma eine eigene eMail-Adresse verwendet werden kann. Möchten Sie Ihren Briefkopf für den eMail Versand verwenden, so können Sie hier Ihre Vorlagen designen.",
            tutorial = true // Nur im Tutorialmode zeigen
        };

        /// <summary>
        /// The fee and deadline figures in the body are literal text; nothing here derives or
        /// checks them.
        /// </summary>
        public static designVorlage tmaAuftrag = new designVorlage
        {
            formHandle = "MA1;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "Mahnservice",
            subtext = "Der Mahnservice der Falkenried GmbH & Co. KG",
            mainText =
                "Hat Ihr Kunde auf eine Zahlungserinnerung nicht reagiert, können Sie unseren Mahnservice nutzen. Hierbei erhält Ihr säumiger Kunde auf dem Postweg eine Mahnung von uns. Der Mahnservice ist für Sie kostenfrei. Dem säumigen Kunden wird zur Deckung unserer Kosten eine Mahngebühr von 7,50 EUR auferlegt. Nach Ablauf unserer Zahlungsfrist von 11 Tagen werden nicht bezahlte Rechnungen automatisch ins Inkasso übernommen, so dass Sie diese nicht manuell beauftragen müssen. Ein Muster unserer Mahnung können Sie sich unter Dokumentationen ansehen. "
        };

        /// <summary>
        /// formHandle is assigned last. Object-initializer order does not matter here because each
        /// member is set only once.
        /// </summary>
        public static designVorlage tinAuftrag = new designVorlage
        {
            headline = "Inkasso",
            subtext = "Das Inkasso der Falkenried GmbH & Co. KG",
            mainText =
                "Die Inkassobearbeitung erfolgt für Sie als Nutzer von TorveZo exklusiv ohne Kostenrisiko. Wir kümmern uns um Ihr Forderungsmanagement damit Sie mehr Zeit für Ihr Kerngeschäft haben. Hierbei erhalten Sie sogar 100% Ihrer realisierten Forderung ausbezahlt. Nicht realisierte Forderungen können für Sie kostenfrei eingestellt oder im gerichtlichen Mahnverfahren tituliert werden. Je nach Erfolgsprognose übernehmen wir sogar die Kosten der Titulierung und der anschließenden Zwangsvollstreckung.",
            tutorial = true, // Nur im Tutorialmode zeigen
            formHandle = "IN1;"
        }; 

        /// <summary>
        /// Keyed "SE1;"; helpForm stays false, so it follows the once-only registry path rather
        /// than the always-shown help path.
        /// </summary>
        public static designVorlage tSettings = new designVorlage
        {
            tutorial = true, // Nur im Tutorialmode zeigen
            formHandle = "SE1;",
            headline = "Einstellungen",
            subtext = "TorveZo passt sich Ihren Wünschen an",
            mainText =
                "Konfigurieren Sie Ihre Mahnstufen und verknüpfen diese mit den Einstellungen aus der Wawi. Legen Sie globale Einstellungen und Automatismen fest um sich die Arbeit zu erleichtern. Je nach eingesetzter Version von TorveZo können die verfügbaren Optionen in den Einstellungen variieren. Alle Einstellungen werden JTL Mandantenbezogen gespeichert und können jederzeit geändert werden."
        };

        /// <summary>
        /// Keyed "SY1;"; like the other tutorial hints, it shows at most once per process through
        /// showNoticeForm.
        /// </summary>
        public static designVorlage tSync = new designVorlage
        {
            tutorial = true, // Nur im Tutorialmode zeigen
            formHandle = "SY1;",
            headline = "Synchronisierung",
            subtext = "Datenaustausch zwischen JTL Wawi und TorveZo",
            mainText =
                "Bei der Synchronisierung werden alle mandatsrelevanten Daten wie Rechnungsinformationen, Zahlungen und Rechnungskorrekturen zwischen Wawi und TorveZo abgeglichen und bei Bedarf über eine gesicherte Verbindung zum Rechenzentrum der Falkenried übertragen. Weiter erhalten Sie aktuelle Informationen zum Stand der Mandatsbearbeitung direkt in Ihr TorveZo. Um die Zahlungsmeldungen aktuell zu halten empfehlen wir <b>mindestens eine Synchronisierung pro Tag durchzuführen.</b>"
        };

        /// <summary>
        /// Keyed "QU1;"; the body uses the same &lt;b&gt;-free plain text as most templates.
        /// </summary>
        public static designVorlage tWarteschlange = new designVorlage
        {
            tutorial = true, // Nur im Tutorialmode zeigen
            formHandle = "QU1;",
            headline = "Warteschlange",
            subtext = "Übertragung der Rechnungen im PDF Format",
            mainText =
                "Um den Prozess der Beauftragung zu beschleunigen wird die Übertragung der Rechnungsdokumente im Hintergrund durchgeführt. In der Warteschlange sehen Sie die Dokumente welche sich noch in der Übertragung befinden. Die Warteschlange informiert Sie bei Beendigung des Programms wenn noch Dokument zur Übertragung offen stehen. "
        };

        /// <summary>
        /// Keyed "PA1;"; its body ends in a &lt;b&gt; span passed through as part of mainText.
        /// </summary>
        public static designVorlage tPapierkorb = new designVorlage
        {
            formHandle = "PA1;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "Papierkorb",
            subtext = "Behalten Sie den Überblick",
            mainText =
                "Sie können Vorgänge aus den Vorschlags- bzw. Versand/Erledigt Listen in den Papierkorb verschieben. Aus dem Papierkorb haben Sie die Möglichkeit die Vorgänge wieder herzustellen oder endgültig in TorveZo zu löschen.<b> Die Daten in Ihrer Wawi werden hierdurch nicht verändert.</b>"
        };

        /// <summary>
        /// Keyed "IN2;". The trailing semicolon keeps this handle distinct from "IN1;" and "INE;"
        /// in the substring search.
        /// </summary>
        public static designVorlage tInBearbeitung = new designVorlage
        {
            formHandle = "IN2;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "Inkasso in Bearbeitung",
            subtext = "Übersicht Ihrer beauftragten Inkassomandate",
            mainText =
                "Behalten Sie den Überblick und sehen anhand des Fortschrittsbalken den Stand der Bearbeitung. Grün dargestellte Zeilen zeigen ausgeglichene Forderungen, rote Zeilen Vorgänge bei denen aktuelle Änderungen vorliegen, auf einen Blick an."
        };

        /// <summary>
        /// Keyed "MA2;"; it is distinct from "MA1;" and "MAE;" for the same reason.
        /// </summary>
        public static designVorlage tMaBearbeitung = new designVorlage
        {
            formHandle = "MA2;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "Mahnung in Bearbeitung",
            subtext = "Übersicht Ihrer beauftragten Mahnungen",
            mainText =
                "Behalten Sie den Überblick über Ihre beauftragten Mahnungen. Nach Ablauf unserer Zahlungsfrist von <b>11 Tagen</b> werden nicht bezahlte Rechnungen automatisch ins Inkasso übernommen, so dass Sie diese nicht manuell beauftragen müssen. Grün dargestellte Zeilen zeigen ausgeglichene Forderungen auf einen Blick an."
        };

        /// <summary>
        /// Keyed "WO;". The worker string passed to the show methods is a separate argument and is
        /// not taken from this template.
        /// </summary>
        public static designVorlage tWorker = new designVorlage
        {
            formHandle = "WO;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "TorveZoWorker",
            subtext = "Automatisierungen mit dem TorveZoWorker",
            mainText =
                "Mit Hilfe des Workers können Sie Ihr Forderungsmanagement Automatisieren. In festgelegten Intervallen werden Ihre Vorschlagsliste je Firma und Mandant anhand ihren Fristen durchsucht und Automatisch beauftragt. Haben Sie eine Auftragsart gewählt und ist der Worker gestartet, so ist eine Manuelle beauftragung aus TorveZo nicht möglich. Der Worker übernimmt ebenso die Synchronisierung für Sie. "
        };

        /// <summary>
        /// Keyed "ZEB;", alongside "ZE1;", "ZE2;" and "ZEE;", each matched separately by the
        /// semicolon-terminated search.
        /// </summary>
        public static designVorlage tZeBearbeitung = new designVorlage
        {
            formHandle = "ZEB;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "Zahlungserinnerung in Bearbeitung",
            subtext = "Übersicht Ihrer beauftragten Zahlungserinnerungen",
            mainText =
                "Behalten Sie den Überblick über Ihre beauftragten Zahlungserinnerungen. Mit Versand der Zahlungserinnerung ist dieser Vorgang sofort abgeschlossen und wird in die Versendet Liste verschoben."
        };

        /// <summary>
        /// Keyed "ZEE;"; it is set up like tZeBearbeitung and differs only in its texts.
        /// </summary>
        public static designVorlage tZeErledigt = new designVorlage
        {
            formHandle = "ZEE;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "Zahlungserinnerung versandt",
            subtext = "Übersicht Ihrer versandten Zahlungserinnerungen",
            mainText =
                "Behalten Sie den Überblick über die versandten Zahlungserinnerungen. Aus dieser Liste könne Zahlungserinnerung erneut versandt werden, hierbei werden die aktuellen Daten aus der Wawi verwendet. Grün dargestellte Zeilen zeigen ausgeglichene Forderungen auf einen Blick an. Nach verstreichen Ihrer gewünschten Zahlungsfrist finden Sie ihren Auftrag in der Vorschlagsliste Mahnung wieder."
        };

        /// <summary>
        /// Keyed "MAE;", with a one-sentence body and no link or terms fields.
        /// </summary>
        public static designVorlage tMaErledigt = new designVorlage
        {
            formHandle = "MAE;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "Mahnungen erledigt",
            subtext = "Übersicht Ihrer erledigten Mahnungen",
            mainText = "Hier finden Sie eine Übersicht ihre ausgeglichenen Mahnungen."
        };

        /// <summary>
        /// Keyed "INE;"; this is the last template, and all of them go through the same show
        /// methods below.
        /// </summary>
        public static designVorlage tInErledigt = new designVorlage
        {
            formHandle = "INE;",
            tutorial = true, // Nur im Tutorialmode zeigen
            headline = "Inkasso erledigt",
            subtext = "Übersicht Ihrer erledigten Inkassomandaten",
            mainText =
                "Behalten Sie den Überblick über Ihre abgeschlossenen Inkassomandate. Grün dargestellte Zeilen zeigen ausgeglichene Forderungen auf einen Blick an. "
        };

        /// <summary>
        /// Example with handle "LOG;": if the decrypted value is "WIL;LOG;", Contains is true and
        /// nothing opens. If it is "WIL;" and displayed is false, the dialog opens and displayed
        /// becomes true, so a second call in the same run does nothing.
        /// </summary>
        public static void showNoticeForm(designVorlage input, string worker = null)
        {
            // CreateSubKey opens the key or creates it, and it sits outside the try, so a failure
            // here reaches the caller instead of being swallowed.
            var aRegistryKey = Registry.CurrentUser.CreateSubKey(@"Software\TorveZo\");

            try
            {
                // Help templates bypass the registry and displayed checks and do not set
                // displayed, so they reopen on every call.
                if (input.helpForm)
                {
                    var dHint = new forms.hinweise(input, worker, false);
                    // ShowDialog blocks until the user closes the hint, so the caller resumes only
                    // afterwards.
                    dHint.ShowDialog();
                }
                else if (!Core.StringEntschluesseln((byte[])aRegistryKey.GetValue("tutorial"), false).Contains(input.formHandle) &&
                         !input.displayed)
                {
                    var dHint = new forms.hinweise(input, worker, false);
                    dHint.ShowDialog();
                    // Set only after the dialog returns; if anything before it throws, the catch
                    // swallows the error, displayed stays false, and a later call may try again.
                    input.displayed = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the dialog with no registry or displayed check and does not set displayed, so it
        /// works even for templates with an empty formHandle. Exceptions are swallowed.
        /// </summary>
        public static void showNoticeFormContextMenu(designVorlage input, string worker = null)
        {
            try
            {
                var dHint = new forms.hinweise(input, worker, false);
                dHint.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Overwrites the "tutorial" registry value with the encryption of an empty string, which
        /// replaces whatever was stored before. Any error is ignored.
        /// </summary>
        public static void setTutorialMode()
        {
            try
            {
                // The show methods cast the stored value to byte[], so it has to stay
                // RegistryValueKind.Binary; a value of another kind would make that cast throw.
                Registry.CurrentUser.CreateSubKey(@"Software\TorveZo\")
                    .SetValue("tutorial", Core.StringVerschluesseln("", false),
                        RegistryValueKind.Binary);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same suppression test as showNoticeForm's non-help branch but ignores helpForm.
        /// Unlike that method, an error here still results in the dialog being shown.
        /// </summary>
        public static void showWelcomeForm(designVorlage input, string worker = null)
        {
            // Outside the try, so a failure to open or create the key propagates to the caller.
            var aRegistryKey = Registry.CurrentUser.CreateSubKey(@"Software\TorveZo\");
            try
            {
                // With an empty formHandle this test is always false, so the dialog opens only
                // through the catch below.
                if (!Core.StringEntschluesseln((byte[])aRegistryKey.GetValue("tutorial"), false).Contains(input.formHandle) &&
                    !input.displayed)
                {
                    var dHint = new forms.hinweise(input, worker, false);
                    dHint.ShowDialog();
                    // Marks the shared template as shown, so later calls in this process skip it.
                    input.displayed = true;
                }
            }
            catch (Exception)
            {
                // Any exception from reading, casting, decrypting or searching lands here; for
                // example, a non-binary "tutorial" value makes the byte[] cast throw
                // InvalidCastException. The value is then rewritten as in setTutorialMode before
                // the dialog opens.
                aRegistryKey.SetValue("tutorial", Core.StringVerschluesseln("", false),
                    RegistryValueKind.Binary);
                // This dialog is outside any try, so an exception from it propagates to the
                // caller.
                var dHint = new forms.hinweise(input, worker, false);
                dHint.ShowDialog();
                // Set in the error path too, so the welcome hint is not repeated in this process
                // even when the registry read failed.
                input.displayed = true;
            }
        }
    }

    // Vorgaben für Hilefestellungen

    public class designVorlage
    {
        /// <summary>
        /// Empty constructor; the field initializers supply every default, and templates override
        /// them through object initializers.
        /// </summary>
        public designVorlage()
        {
        }

        /// <summary>
        /// Defaults to false; only the two international-collection templates set it, together with
        /// agb_text and agb_url.
        /// </summary>
        public bool agb_required;
        public string agb_text = "";
        public string agb_url = "";
        /// <summary>
        /// Held only in memory and never written to the registry; it resets when the process
        /// restarts.
        /// </summary>
        public bool displayed = false;
        /// <summary>
        /// Searched as a substring of the decrypted registry value. The empty default always
        /// matches, which suppresses the non-help branch.
        /// </summary>
        public string formHandle = "";
        /// <summary>
        /// When true, showNoticeForm shows the template unconditionally; showWelcomeForm does not
        /// read it.
        /// </summary>
        public bool helpForm = false;
        public string headline = "";
        public string helptext = "";
        public string helpurl = "";
        public string mainText = "";
        /// <summary>
        /// Set to true only alongside agb_required; it is not read in this class.
        /// </summary>
        public bool returnValue = false;
        public string subtext = "";
        /// <summary>
        /// The only field without an initializer, so it is null unless set; no template here sets
        /// it.
        /// </summary>
        public string systemname;
        /// <summary>
        /// Defaults to true, so templates that omit it still carry true; this class never reads it.
        /// </summary>
        public bool tutorial = true;
    }
}
