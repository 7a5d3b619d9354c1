/*
 * Wizard start page for setting up a chip card terminal: it shows a checklist and buttons to view
 * or delete two log files, CTInst.log in the all-users folder and ctapi.log in the current-user
 * folder. SetInfoText fills the label and shows the CTInst.log buttons only when that file exists;
 * the ctapi.log buttons are not toggled here. Viewing and deleting both check the file through
 * FileExists first, and deleting also asks for a Yes/No confirmation.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Diagnostics;
using System.IO;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.CardReader
{
	/// <summary>
	/// Interaction logic for Start.xaml
	/// </summary>
	public partial class Start : MibelixWizardPage
	{

		public Start()
		{
			this.InitializeComponent();
		}

		public Grid GetGrid()
		{
			return this.grd;
		}

		/// <summary>
		/// Nothing on this page is checked, so it never blocks moving to the next step.
		/// </summary>
		public override Boolean Plausi()
		{
			return true;
		}

		public override Boolean OnLoad()
		{
			return true;
		}


		#region Event-Handler

		public void SetInfoText()
		{
			String info = "Um das Chipkarten-Terminal einzurichten müssen Sie sicherstellen, dass\n\n" 
				+ "1. das Chipkartenterminal an den Rechner angeschlossen ist\n\n" 
				+ "2. das Chipkartenterminal angeschaltet ist\n\n"
				+ "3. die Installations-Software des Herstellers ausgeführt wurde\n\n"
				+ "4. die Chipkarte sich im Kartenleser befindet\n\n"
				+ "Wählen Sie 'Weiter >' um fortzufahren oder 'Abbrechen', um das Installationsprogramm \r\nzu verlassen.";

			lblInfo.Content = info;
			// The file name is appended straight to the folder string, so that folder must end
			// with a path separator.
			this.btnShowEinr.Visibility = (File.Exists(Global.gsPathAllUsers + "CTInst.log") ? Visibility.Visible : Visibility.Collapsed);
			this.btnDeleteEinr.Visibility = this.btnShowEinr.Visibility;
		}

		private void btnShowEinr_Click(object sender, RoutedEventArgs e)
		{
			this.ShowFile("CTInst.log", Global.gsPathAllUsers);
		}

		private void btnDeleteEinr_Click(object sender, RoutedEventArgs e)
		{
			this.DeleteFile("CTInst.log", Global.gsPathAllUsers);
			// Both buttons are hidden once the click is handled, whether or not the file was
			// deleted.
			this.btnShowEinr.Visibility = Visibility.Collapsed;
			this.btnDeleteEinr.Visibility = Visibility.Collapsed;
		}

		private void btnShowCtapi_Click(object sender, RoutedEventArgs e)
		{
			this.ShowFile("ctapi.log", Global.gsPathCurUser);
		}

		private void btnDeleteCtapi_Click(object sender, RoutedEventArgs e)
		{
			this.DeleteFile("ctapi.log", Global.gsPathCurUser);
		}

		private void ShowFile(String File, String Path)
		{
			String sPath = Path + File;
			if (this.FileExists(sPath, "Datei anzeigen"))
			{
				// Opens the file with the program associated with its type.
				Process.Start(sPath);
			}
		}

		private void DeleteFile(String File, String Path)
		{
			String sPath = Path + File;
			if(this.FileExists(sPath, "Datei löschen")
				&& (System.Windows.MessageBox.Show("Möchten Sie das Protokoll wirklich löschen?", "Protokoll löschen", MessageBoxButton.YesNo) == MessageBoxResult.Yes))
			{
				System.IO.File.Delete(sPath);
			}
		}

		/// <summary>
		/// Reports a missing file in a message box titled with the caller's action, so ShowFile and
		/// DeleteFile stop without further messages.
		/// </summary>
		private Boolean FileExists(String sFile, String sCaption)
		{
			if (!File.Exists(sFile))
			{
				System.Windows.MessageBox.Show("Die Datei " + sFile + " existiert nicht", sCaption);
				return false;
			}
			return true;
		}
		#endregion
	}
}
