namespace Mibelix.Banco.Procs
{
    /// <summary>
    /// Aufzählung der HBCI-Sicherheitmodi
    /// </summary>
    public enum HbSecModus
    {
        /// <summary>
        /// RDH is 0, so an unassigned HbSecModus field or default(HbSecModus) reads as RDH.
        /// </summary>
        RDH = 0,
        DDV = 1,
        /// <summary>
        /// The numbers 3, 4 and 10 have no member. Casting one of them to HbSecModus still
        /// succeeds, but the value matches no name.
        /// </summary>
        PIN = 2,

        /// <summary>
        /// RDH-3 (nicht getestet)
        /// </summary>
        RDH_3 = 5,
        /// <summary>
        /// RDH-5 (nicht getestet)
        /// </summary>
        RDH_5 = 6,
        /// <summary>
        /// RDH-2 (nicht getestet)
        /// </summary>
        RDH_2 = 7,
        /// <summary>
        /// RDH-7 (nicht getestet)
        /// </summary>
        RDH_7 = 8,
        /// <summary>
        /// RDH-9 (nicht getestet)
        /// </summary>
        RDH_9 = 9,
        /// <summary>
        /// RDH-10
        /// </summary>
        RDH_10 = 11,
        /// <summary>
        /// RAH-7 (nicht getestet)
        /// </summary>
        RAH_7 = 20,
        /// <summary>
        /// RAH-9 (nicht getestet)
        /// </summary>
        RAH_9 = 21,
        /// <summary>
        /// RAH-10 (nicht getestet)
        /// </summary>
        RAH_10 = 22,
        /// <summary>
        /// EBICS (noch nicht getestet)
        /// </summary>
        EBICS = 30,
        /// <summary>
        /// Name der EBICS-Verwaltung für denselben Wert
        /// </summary>
        Modus30 = EBICS,
        /// <summary>
        /// PIN/TAN mit Freigabe in der Banking-App (pushTAN)
        /// </summary>
        PushTAN = 12,
        /// <summary>
        /// PayPal Authentifizierung
        /// </summary>
        PayPal = 40,
    }
}
