using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TorveZoWorker
{
    /// <summary>
    /// Checks at start, before the core is created, that RenlaZo.dll beside the program is the
    /// one the worker was built against (same name, version and public key). Any other file
    /// stops the program.
    /// </summary>
    public class validateAssembly
    {
        public validateAssembly()
        {
            AssemblyName erwartet = typeof(validateAssembly).Assembly.GetReferencedAssemblies().First(a => a.Name == "RenlaZo");
            try
            {
                AssemblyName vorhanden = AssemblyName.GetAssemblyName(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenlaZo.dll"));
                if (vorhanden.Version == erwartet.Version
                    && (vorhanden.GetPublicKeyToken() ?? new byte[0]).SequenceEqual(erwartet.GetPublicKeyToken() ?? new byte[0]))
                {
                    return;
                }
            }
            catch (Exception)
            {
            }
            MessageBox.Show("RenlaZo.dll fehlt oder passt nicht zu diesem Worker");
            Environment.Exit(1);
        }
    }
}
