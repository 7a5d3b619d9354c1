/*
 * Wizard page that lists the users from the user database in a grid, and its load and validation
 * hooks always succeed. FillBenutzerGrid empties the grid and opens the database through
 * Global.OpenUserDB, which replaces Global.gUserDB. It then turns every UserDaten row, in UserId
 * order, into a clsBenutzer item and closes that shared connection again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Db;
using System.IO;

namespace Mibelix.Banco.Backup
{
    /// <summary>
    /// Interaktionslogik für Benutzer.xaml
    /// </summary>
    public partial class Benutzer : MibelixWizardPage
    {
        public Benutzer()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Number of user rows now in the grid, which is zero until FillBenutzerGrid has added any.
        /// </summary>
        public int Count()
        {
            return grdBenutzer.Items.Count;
        }
        
        /// <summary>
        /// This page has no checks of its own, so loading and plausibility both pass
        /// unconditionally.
        /// </summary>
        public override bool OnLoad()
        {
            return true;
        }

        public override bool Plausi()
        {
            return true;
        }

        public void FillBenutzerGrid()
        {
            //........................................................................................
            grdBenutzer.Items.Clear();

            //........................................................................................
            Global.OpenUserDB(Global.gsPathAppData + @"Userdat7.udb");
            if (Global.gUserDB != null)
            {
                RecordSet rs = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId" ,Global.gUserDB);
                rs.MoveFirst();

                while (!rs.EOF)
                {
                    clsBenutzer b = new clsBenutzer();
                    b.ID = rs.GetLong("UserID");
                    b.Benutzer = rs.GetValue("Name");
                    b.Path = rs.GetValue("Pfad");
                    b.INIFile = rs.GetValue("INIDatei");
                    grdBenutzer.Items.Add(b);
                            
                    rs.MoveNext();
                }
                // The connection is closed but not set to null, so Global.gUserDB stays non-null
                // after the grid is filled.
                Mibelix.Banco.Backup.Global.gUserDB.Close();
            }
            //........................................................................................
        }
    }
}
