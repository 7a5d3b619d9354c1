using Mibelix.Banco.Option;

namespace Mibelix.Banco.Chipcard
{
    /// <summary>
    /// Gemeinsamer Zustand des chipTAN-USB-Assistenten und seiner Seiten.
    /// </summary>
    public static class Global
    {
        public enum eProtokoll
        {
            ctapi = 0,
            pcsc = 1
        }

        public static eProtokoll gProtokoll = eProtokoll.ctapi;
        public static string[] gReaders = new string[0];

        /// <summary>
        /// Ordner der Protokolle, mit Trenner am Ende: CTInst.log bei den allgemeinen Daten, ctapi.log
        /// bei den Benutzerdaten.
        /// </summary>
        public static string gsPathAllUsers = MibelixOption.GetSetting(MibelixOption.mibelixSettings.ALFNETDIR);
        public static string gsPathCurUser = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathAppData);
    }

    /// <summary>
    /// Die über PC/SC angeschlossenen Kartenleser.
    /// </summary>
    public static class MibelixPcsc
    {
        public static void GetReaders()
        {
            Global.gReaders = new CardNative().ListReaders() ?? new string[0];
        }
    }
}
