namespace Mibelix.Banco.Hbci
{
    /// <summary>
    /// Bankparameterdaten der zuletzt gelesenen Bank (MibelixBPDLoaderFile.Load).
    /// </summary>
    public static class MibelixBPD
    {
        /// <summary>
        /// Höchste HBCI-Version, die die Bank unterstützt (aus HIBPA), z.B. "300".
        /// </summary>
        public static string HbciVersion { get; set; } = "";

        /// <summary>
        /// Liest die Segmente der BPD; ohne HIBPA bleiben die bisherigen Werte.
        /// </summary>
        public static void Parse(string bpdData)
        {
            int pos = 0;
            while (pos < bpdData.Length)
            {
                // Segmente dürfen durch Zeilenumbrüche getrennt sein
                if (bpdData[pos] == '\r' || bpdData[pos] == '\n') { pos++; continue; }
                MibelixSegment seg = new MibelixSegment(bpdData, ref pos);
                if (seg.Kennung != "HIBPA") continue;

                int max = 0;
                foreach (MibelixElement el in seg.ElementeFrom(Elements.UnterstuetzteHBCIVersionen)[0].SubElemente)
                {
                    int v;
                    if (int.TryParse(el.Value, out v) && v > max) max = v;
                }
                if (max > 0) HbciVersion = max.ToString();
            }
        }
    }
}
