/*
 * A WPF dialog for editing two folder paths, one per text box, exposed through CurUser and
 * AllUser. The browse buttons open a Windows Forms folder picker and write the choice into the
 * matching box. OK appends a trailing backslash to both paths and sets Result true before closing,
 * while Cancel sets it false. Callers read Result after the window closes to decide whether to use
 * the paths.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using WForm = System.Windows.Forms;

namespace ConvertTo7
{ 
    public partial class frmPfade : Window
    {
        /// <summary>
        /// Stays false unless OK is pressed, so closing the window by its frame reads the same as
        /// Cancel.
        /// </summary>
        bool mResult;

        public frmPfade()
        {
            InitializeComponent();
        }

        public string CurUser { get{return txtCur.Text;} set{txtCur.Text = value;} }
        public string AllUser { get{return txtAll.Text;} set{txtAll.Text = value;} }
        public bool Result { get { return mResult; } }

        private void cmdOk_Click(object sender, RoutedEventArgs e)
        {
            if (!txtCur.Text.EndsWith("\\")) txtCur.Text += "\\";
            if (!txtAll.Text.EndsWith("\\")) txtAll.Text += "\\";
            mResult = true;
            this.Close();
        }
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            mResult = false;
            this.Close();
        }

        private void cmdCur_Click(object sender, RoutedEventArgs e)
        {
            GetPath(false);
        }

        private void cmdAll_Click(object sender, RoutedEventArgs e)
        {
            GetPath(true);
        }

        void GetPath(bool bAllUser)
        {
            WForm.FolderBrowserDialog d = new WForm.FolderBrowserDialog();
            d.Description = "Bitte wählen Sie den gewünschten Pfad für die Einstellungen aus";
            // The picker starts from the parent of CurUser for both buttons; for "C:\Data\"
            // GetDirectoryName returns "C:\Data", but without the backslash, "C:\Data" gives
            // "C:\".
            d.SelectedPath = Path.GetDirectoryName(CurUser);
            if (d.ShowDialog() == WForm.DialogResult.Cancel) return;
            if (bAllUser)
                AllUser = d.SelectedPath;
            else
                CurUser = d.SelectedPath;
        }


    }
}
