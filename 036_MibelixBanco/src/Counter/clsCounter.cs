/*
 * Records which functions were used on each day. It keeps one INI value per day, keyed by today's
 * HBCI-format date, in a counter file under the configured counter path. Each new function code is
 * appended to that day's value with a dash.
 */
using System;
using System.Linq;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Counter
{
    public static class clsCounter
    {

        #region Fields

        private const string COUNT_FILE = "BanCoUse.dt7";
        private const string INI_SECTION = "Used";


        #endregion

        #region public Methods

        public const string BC_EBI = "EBI";
        public const string BC_PAY = "PAY";
        public const string BC_REM = "REM";
        public const string BC_REA = "REA";
        public const string BC_TIC = "TIC";

		public static void AddFuncCount(string func)
		{
			// Any failure here is swallowed, including reading the setting or writing the file, so
			// counting never interrupts the caller.
			try
			{
				var HBCIToday = MibelixProcs.TodayHbci();

				var iniPfad = MibelixOption.GetSetting(MibelixOption.mibelixSettings.CounterPath);
				var iniPfadZiel = iniPfad + COUNT_FILE;

				var used = clsINIFile.ReadIniValue(iniPfadZiel, INI_SECTION, HBCIToday);
				// Contains checks the joined string, so a code is stored at most once per day. For
				// example, calling with "REM" and then "REA" leaves "REM-REA".
				if (!used.Contains(func))
				{
					if (string.IsNullOrWhiteSpace(used)) used = func;
					else used = used + "-" + func;
					clsINIFile.WriteIniValue(iniPfadZiel, INI_SECTION, HBCIToday, used);
				}
			}
			catch { }
		}

		#endregion

	}
}
