// Example: the support action of the main program. It builds the support report (clsCheck of
// 005_MibelixBancoSupport) over the folders of this installation, as set in paths.ini and the
// options, and writes CheckText to CheckFile.
using System;
using System.IO;
using System.Text;
using Mibelix.Banco.Support;

namespace SupportReport
{
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            clsCheck check = new clsCheck(true);
            File.WriteAllText(check.CheckFile, check.CheckText, Encoding.Default);
            Console.WriteLine("Protokoll: " + check.CheckFile);
            return 0;
        }
    }
}
