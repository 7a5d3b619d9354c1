/*
 * Holds a statement's year, number, file path and an extra parameter as plain settable strings,
 * exposed to COM callers through IAuszugsHelper with no generated class interface.
 */
using System;

using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Mibelix.Banco.Scraping
{
    [ComSourceInterfaces(typeof(IScrapingHelperEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2AE744C1-93D7-4CF8-AB19-45CC35D7CE4E")]
    [ComVisible(true)]
    public class Auszug: IAuszugsHelper
    {

        public string AuszugsJahr { get; set; }

        public string AuszugsNummer { get; set; }

        public string AuszugsPfad { get; set; }

        public string Param { get; set; }

        public Auszug()
        {
        }

    }
}
