using Mibelix.Banco.Export;

namespace Mibelix.Banco.Utility
{
    /// <summary>
    /// Satzarten der Tabelle Daten, die der Export-Assistent liest.
    /// </summary>
    public static class MibelixDaten
    {
        public enum eTyp
        {
            /// <summary>gespeicherter Export, der als automatischer Export läuft</summary>
            dEX = Constants.DAT_TYP_EXP_AUTO,
            /// <summary>gespeicherter Export, der als Sofort-Export läuft</summary>
            dAE = Constants.DAT_TYP_EXP_SOFORT,
            /// <summary>gespeicherter Export, der beides ist</summary>
            dPH = Constants.DAT_TYP_EXP_AUTO_SOFORT
        }
    }
}
