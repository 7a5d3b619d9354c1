using System.Windows;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Letzte Seite: speichert den eben ausgeführten Export unter einem Namen ("Neuer Export" beginnt
    /// danach von vorn); beim Ändern eines gespeicherten Exports wird dieser überschrieben.
    /// </summary>
    public partial class ExportName : MibelixWizardPage
    {
        public ExportName()
        {
            InitializeComponent();
        }

        public override bool OnLoad()
        {
            txtName.Text = Global.gsExportBeschr;
            chkName.IsChecked = Global.gbChangeGespExport;
            return true;
        }

        public override bool Plausi()
        {
            if (chkName.IsChecked != true) return true;
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show("Bitte geben Sie einen Namen für den Export an.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            if (!Global.gbChangeGespExport) Global.gGespID = 0;
            Export.SaveExport(txtName.Text.Trim());
            Global.gbChangeGespExport = false;
            Global.gGespID = 0;
            chkName.IsChecked = false;
            Global.gfrmExport.g.FillGrid();
            Global.gfrmExport.a.SetOptions();
            return true;
        }
    }
}
