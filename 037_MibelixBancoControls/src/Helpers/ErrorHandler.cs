using System;
using System.Windows.Forms;


namespace Mibelix.Banco.Controls.Helpers
{

    /// <summary>
    /// Reports an error the controls have caught. An exception must not reach the COM host, so the
    /// user is shown it instead.
    /// </summary>
    public class ErrorHandler
    {
        public ErrorHandler(Exception ex)
        {
            MessageBox.Show("Fehler:\n" + ex, ex.Source);
        }
    }

}
