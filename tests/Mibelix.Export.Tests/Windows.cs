using Mibelix.Banco.Db;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Plain replacement of the export wizard window for Mono (no WPF): the engine only keeps the
    /// reference in Global.gfrmExport.
    /// </summary>
    public class MibelixExport
    {
    }

    /// <summary>
    /// Plain replacement of the Access export window (Jet/ACE is Windows only): Export.DoExportACCESS
    /// compiles against it, the tests do not call it.
    /// </summary>
    public class MibelixADOExport
    {
        public MibelixADOExport(string Password, string sFile)
        {
        }

        public MibelixADOExport(Connection db, string sFile)
        {
        }

        public bool? ShowDialog()
        {
            return false;
        }
    }
}
