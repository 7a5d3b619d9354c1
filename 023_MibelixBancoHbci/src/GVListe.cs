using System.Collections.Generic;

namespace Mibelix.Banco.Hbci
{
    /// <summary>
    /// Geschäftsvorfälle eines Kontos mit einem Wert je Code (z.B. der erlaubten Version).
    /// Ein Code kommt nur einmal vor: ein zweites Add wirft.
    /// </summary>
    public class GVListe : Dictionary<GVCodes, int>
    {
    }
}
