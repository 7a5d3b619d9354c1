using System;
using System.Windows;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.CardReader
{
   /// <summary>
   /// Assistent für die Einrichtung des Chipkartenlesers: Start, Wahl von Leser und Protokoll,
   /// automatische Erkennung und, wenn sie nichts findet, die manuelle Einrichtung.
   /// </summary>
   public partial class MibelixCTInstall : Window
   {
      public Start s = new Start();
      public Protokoll p = new Protokoll();
      public AutoErkennung ae = new AutoErkennung();
      public Manuel m = new Manuel();

      public MibelixCTInstall()
      {
         InitializeComponent();
         Global.gfrm = this;
         Global.bFromProtokoll = false;
         Global.ReadIni();

         wiz.BtnCloseClicked += new EventHandler(OnWizardCloseClick);
         wiz.BtnForwardClicked += new EventHandler(OnWizardForwardClick);
         wiz.BtnFinishClicked += new EventHandler(OnWizardCloseClick);

         s.SetInfoText();
         p.SetProtokoll();
         wiz.AddPage("Start", s);
         wiz.AddPage("Protokoll", p);
         SetWizard();
      }

      /// <summary>
      /// Seiten nach der Protokoll-Seite: die automatische Erkennung als letzte Seite. Eine von der
      /// Erkennung angefügte manuelle Einrichtung entfällt, wenn das Protokoll gewechselt wird.
      /// </summary>
      public void SetWizard()
      {
         wiz.RemoveAllPagesAfter("Protokoll");
         wiz.AddPage("AutoErkennung", ae, "_Fertig stellen");
      }

      private void OnWizardForwardClick(object sender, EventArgs e)
      {
         MibelixWizardPage page = wiz.GetPage();
         // Die Erkennung läuft, sobald ihre Seite geladen ist.
         if (page == ae)
            ae.StartAutoErkennung();
         // Weiter auf der letzten Seite ("Fertig stellen") hat gespeichert und führt zurück zum Anfang.
         else if (page == s)
            this.Close();
      }

      private void OnWizardCloseClick(object sender, EventArgs e)
      {
         this.Close();
      }

      private void Window_Closed(object sender, EventArgs e)
      {
         if (Global.gAktReader != null) Global.gAktReader.CloseConnection();
         s.Close();
         p.Close();
         ae.Close();
         m.Close();
      }
   }
}
