/*
 * Keeps a per-day record of which functions were used, in an INI file under the short data path.
 * The "Used" section is keyed by today's date, and each value is a dash-separated list. Adding
 * "TIC" and then "ABC" on one day gives "TIC-ABC".
 */
using Mibelix.Banco.Option;

namespace NorbeDex
{
    public static class clsCounter
    {
        private const string COUNT_FILE = "BanCoUse.dt7";
        private const string INI_SECTION = "Used";

        // Funktionen
        public const string BC_TIC = "TIC";

        public static void AddFuncCount(string func)
        {
            string date = Mibelix.Banco.Procs.MibelixProcs.TodayHbci();
            string path = Mibelix.Banco.Option.MibelixOption.GetSetting(Mibelix.Banco.Option.MibelixOption.mibelixSettings.Shortdatapath)
                + COUNT_FILE;
            string val = clsINIFile.ReadIniValue(path, INI_SECTION, date);
            // Contains is a substring test, so a name that is part of an already listed one is not
            // added.
            if (!val.Contains(func))
            {
                if (string.IsNullOrWhiteSpace(val))
                    val = func;
                else
                    val = val + "-" + func;
                clsINIFile.WriteIniValue(path, INI_SECTION, date, val);
            }
        }
    }
}
