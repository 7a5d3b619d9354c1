/*
 * Drives the first page of a backup and restore wizard: it sets its labels and option texts for
 * the current mode and user setup, and its option handlers record the user's choice. The choice
 * goes into static Global fields (gSaveAllUsers, gSaveAllData and, in the move-computer modes,
 * gModus). Each handler then updates the info panel on the backup form and calls that form's
 * SetBackup. Two help images open message boxes explaining the options.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Backup
{
  public partial class Start : MibelixWizardPage
  {
    public Start()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Hands the page's root grid, named grd, to the caller.
    /// </summary>
    public Grid GetGrid()
    {
      return grd;
    }

    /// <summary>
    /// Plausi returns true in every case, so this page never reports a failed check.
    /// </summary>
    public override bool Plausi()
    {
      return true;
    }

    /// <summary>
    /// No loading work is done here; the page reports success at once.
    /// </summary>
    public override bool OnLoad()
    {
      return true;
    }

    /// <summary>
    /// Multi-user setups show the current user's name in the first option. Single-user setups hide
    /// the user choice panel spMulti. Mod_Manuell and Mod_Umzug_Restore keep the texts defined in
    /// XAML.
    /// </summary>
    public void SetTexts()
    {
      if (Global.gMultiBenutzer)
      {
        rbSaveCurrentUser.Content = "Daten des Benutzers '" + Global.gUserName + "' sichern";
        // txtSaveOne is hidden here, but the mode switch below still sets its text.
        txtSaveOne.Visibility = Visibility.Collapsed;
      }
      else
      {
        spMulti.Visibility = Visibility.Collapsed;
        lblMulti.Content = "Wessen Daten möchten Sie sichern?";
      }

      switch (Global.gModus)
      {
        // -----------------------------------------------
        // Daten sichern
        // -----------------------------------------------
        case Global.eModus.Mod_Backup:
          rbSaveOneDB.Content = "Datenbank sichern";
          txtSaveOne.Text = "";
          rbSaveAllData.Content = "Alle Daten sichern";
          txtSaveAll.Text = "Alle Datenbanken und alle Einstellungen inkl. Kontoauszüge sichern.";
          break;

        // -----------------------------------------------
        // Individuelle Sicherung erstellen
        // -----------------------------------------------
        case Global.eModus.Mod_Manuell:
          break;

        // -----------------------------------------------
        // Daten wiederherstellen
        // -----------------------------------------------
        case Global.eModus.Mod_Restore:
          rbSaveOneDB.Content = "Datenbank wiederherstellen";
          txtSaveOne.Text = "Einzelne Datenbank eines Benutzers wiederherstellen";
          rbSaveAllData.Content = "Alle Daten wiederherstellen";
          txtSaveAll.Text = "Alle Datenbanken und Einstellungen des aktuellen Windows-Benutzers wiederherstellen.";
          break;

        // -----------------------------------------------
        // Umzug: Daten sichern
        // -----------------------------------------------
        case Global.eModus.Mod_Umzug_Backup:
          // In the move mode the two options mean "back up on the old computer" and "restore on
          // the new computer", not one database versus all data.
          lblMulti.Content = "Welche Seite des „Umzugs auf einen neuen Rechner“ möchten Sie ausführen?";
          img2.Margin = new Thickness(350, -50, 0, 0);
          rbSaveOneDB.Content = "Daten auf dem alten Rechner sichern";
          txtSaveOne.Text = "Der komplette MIBELIX-BanCo 7 Datenbestand wird für den Umzug auf einen neuen Rechner auf dem alten Rechner gesichert. Bitte kopieren Sie diese Datei danach auf den neuen Rechner oder speichern Sie direkt auf einem USB-Stick.";
          rbSaveAllData.Content = "Daten auf dem neuen Rechner wiederherstellen";
          txtSaveAll.Text = "Der komplette Datenbestand wird auf dem neuen Rechner in MIBELIX-BanCo eingelesen.";
          break;

        // -----------------------------------------------
        // Umzug: Daten auf neuem Rechner wiederherstellen
        // -----------------------------------------------
        case Global.eModus.Mod_Umzug_Restore:
          break;
      }
    }

    /// <summary>
    /// spInfo is shown only when neither all users nor all data are selected and gPassword is
    /// empty; any other combination hides it.
    /// </summary>
    public void CheckInfo()
    {
      if ((Global.gSaveAllUsers == false) && (Global.gSaveAllData == false))
        Global.gfrmBackup.d.spInfo.Visibility = Global.gPassword == "" ? Visibility.Visible : Visibility.Collapsed;
      else
        Global.gfrmBackup.d.spInfo.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Does nothing when gfrmBackup is null. gSaveAllUsers is changed only in multi-user mode.
    /// </summary>
    private void rbSaveCurrentUser_Click(object sender, RoutedEventArgs e)
    {
      if (Global.gfrmBackup != null)
      {
        if (Global.gMultiBenutzer)
          Global.gSaveAllUsers = false;
        rbSaveOneDB.Content = "Datenbank sichern";
        CheckInfo();
        Global.gfrmBackup.SetBackup();
      }
    }

    /// <summary>
    /// Mirrors the handler above with gSaveAllUsers set to true. This handler has no null check on
    /// gfrmBackup.
    /// </summary>
    private void rbSaveAllUsers_Click(object sender, RoutedEventArgs e)
    {
      rbSaveOneDB.Content = "Alle Datenbanken sichern";
      if (Global.gMultiBenutzer)
        Global.gSaveAllUsers = true;
      CheckInfo();
      Global.gfrmBackup.SetBackup();
    }

    /// <summary>
    /// In Mod_Umzug_Restore this option switches the wizard back to Mod_Umzug_Backup and keeps
    /// gSaveAllData true, since the move backup covers the whole data set. In any other mode it
    /// selects the single-database choice.
    /// </summary>
    private void rbSaveOneDB_Click(object sender, RoutedEventArgs e)
    {
      if (Global.gfrmBackup != null)
      {
        // Wiederherstellung neuer Rechner -> Backup neuer Rechner?
        if (Global.gModus == Global.eModus.Mod_Umzug_Restore)
        {
          Global.gModus = Global.eModus.Mod_Umzug_Backup;
          Global.gSaveAllData = true;
        }
        else
          Global.gSaveAllData = false;

        Global.gfrmBackup.SetBackup();
      }
      // Runs even when gfrmBackup is null, outside the guard above.
      CheckInfo();
    }

    /// <summary>
    /// Mod_Umzug_Backup becomes Mod_Umzug_Restore. Both move-mode options leave gSaveAllData true,
    /// so only gModus tells them apart. Example: clicking this option, then rbSaveOneDB, gives
    /// Mod_Umzug_Restore, then Mod_Umzug_Backup, with gSaveAllData true throughout.
    /// </summary>
    private void rbSaveAllData_Click(object sender, RoutedEventArgs e)
    {
      // Backup neuer Rechner -> Wiederherstellung neuer Rechner?
      if (Global.gModus == Global.eModus.Mod_Umzug_Backup)
        Global.gModus = Global.eModus.Mod_Umzug_Restore;

      Global.gSaveAllData = true;
      CheckInfo();
      Global.gfrmBackup.SetBackup();
    }

    /// <summary>
    /// Shows a fixed help text about saving one user's data or every user's data.
    /// </summary>
    private void img_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      MessageBox.Show("Sie sichern wahlweise die Daten des aktuellen Benutzers oder die Daten aller Benutzer.", "Daten sichern", MessageBoxButton.OK);
    }

    /// <summary>
    /// The move explanation appears only while gModus is Mod_Umzug_Backup. Once rbSaveAllData_Click
    /// has switched to Mod_Umzug_Restore, the general database-versus-all-data text is shown
    /// instead.
    /// </summary>
    private void img2_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      if (Global.gModus == Global.eModus.Mod_Umzug_Backup)
      {
        string text = "Diese Funktion erleichtert den Umzug Ihres MIBELIX-BanCo auf einen neuen Rechner." + Environment.NewLine + Environment.NewLine +
                      "Sie sichern auf dem alten Rechner den kompletten MIBELIX-BanCo 7 Datenbestand (Datenbank mit Kontendaten, Zugangsdaten, Umsätzen, Empfängern, Kategorien und alle Einstellungen z. B. Optio-nen, Kartenlesereinrichtung, Kontoauszüge etc.). " + Environment.NewLine + Environment.NewLine +
                      "Wir empfehlen die Sicherung auf einen USB-Stick. Natürlich kann die Sicherungsdatei auch über ein Netzwerk oder ein anderes Medium auf den neuen Rechner kopiert werden." + Environment.NewLine + Environment.NewLine +
                      "Auf dem neuen Rechner wird der komplette MIBELIX-BanCo 7 Datenbestand dann wiederhergestellt.";
        MessageBox.Show(text, "Rechner Umzug", MessageBoxButton.OK);
      }
      else
        MessageBox.Show("Sie sichern entweder nur die jeweilige Datenbank (mit Kontendaten, Zugangsdaten, Umsätzen, Empfängern, Kategorien etc.) oder alle Daten (die Datenbank und alle Einstellungen, z. B. Optionen, Kartenlesereinrichtung, Kontoauszüge etc.).", "Daten sichern", MessageBoxButton.OK);
    }
  }
}
