/*
 * Wizard page that starts the actual backup or restore as soon as it is loaded and lists progress
 * lines in lv.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Backup
{
    /// <summary>
    /// Interaktionslogik für Fortschritt.xaml
    /// </summary>
    public partial class Fortschritt : MibelixWizardPage
    {
        public Fortschritt()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }


        public override Boolean Plausi()
        {
            return true;
        }


        /// <summary>
        /// Clears the log and resets Global.gResult, then dispatches by mode and flags. The backup
        /// or restore result becomes the load result. An all-data backup goes to BackupAllUsers
        /// whether or not gSaveAllUsers is set, and any mode not matched here returns true.
        /// </summary>
        public override Boolean OnLoad()
        {
            lv.Items.Clear();
            Global.gResult = 0;
            if (Global.gModus == Global.eModus.Mod_Backup || Global.gModus == Global.eModus.Mod_Umzug_Backup)
            {
                if (Global.gSaveAllUsers == true && Global.gSaveAllData == true)
                    return Backup.BackupAllUsers();
                else if (Global.gSaveAllUsers == true)
                    return Backup.BackupAllDBs();
                else if (Global.gSaveAllData == true)
                    return Backup.BackupAllUsers();
                else
                    return Backup.BackupSingleDB();
            }
            else if (Global.gModus == Global.eModus.Mod_Manuell)
                return Backup.BackupSingleDB();

            else  if (Global.gModus == Global.eModus.Mod_Restore || Global.gModus == Global.eModus.Mod_Umzug_Restore || Global.gModus == Global.eModus.Mod_Restore_Start)
            {
                if (Global.gSaveAllData == true)
                    return Restore.RestoreAllUsers();
                else
                    return Restore.RestoreSingleDB();
            }

            return true;
        }

        /// <summary>
        /// Appends a line, then selects it and scrolls to it so the newest entry stays visible.
        /// </summary>
        public void ShowProgress(string sText)
        {
            lv.Items.Add(sText);
            lv.SelectedIndex = lv.Items.Count - 1;
            lv.ScrollIntoView(lv.SelectedItem);
        }
    }


    /// <summary>
    /// Row holding a text; ToString returns that text so a list shows it directly.
    /// </summary>
    public class ListRow
    {
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
