/*
 * Records which Banco functions were used on each day, in an INI file in the configured counter
 * folder, with today's date as the key in section Used.
 */
using System;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Counter
{
    public static class clsCounter  // counts usage of Banco 
    {
        const string COUNT_FILE = "BanCoUse.dt8";
        const string INI_SECTION = "Used";

        public const string BC_EBI = "EBI";
        public const string BC_PAY = "PAY";
        public const string BC_REM = "REM";
        public const string BC_REA = "REA";
        public const string BC_TIC = "TIC";

        /// <summary>
        /// Appends func to today's entry at most once, joining entries with a dash: after EBI and
        /// then PAY the value reads EBI-PAY, and a second PAY call changes nothing because Contains
        /// already finds it. Any failure while reading or writing is swallowed, so counting never
        /// disturbs the caller.
        /// </summary>
        public static void AddFuncCount(string func)
        {
            try
            {
                string dt = Mibelix.Banco.Procs.MibelixProcs.TodayHbci();
                string f = Mibelix.Banco.Option.MibelixOption.GetSetting(Mibelix.Banco.Option.MibelixOption.mibelixSettings.mibelixSetPathCounter) + COUNT_FILE;
                string s = clsINIFile.ReadIniValue(f, INI_SECTION, dt);
                if (!s.Contains(func))
                {
                    if (String.IsNullOrWhiteSpace(s))
                        s = func;
                    else
                        s = s + "-" + func;
                    clsINIFile.WriteIniValue(f, INI_SECTION, dt, s);
                }
            }
            catch
            {
            }
        }
    }
}
