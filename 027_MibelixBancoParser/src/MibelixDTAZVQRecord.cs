/*
 * Holds the twelve fixed-width fields of a DTAZV Q header record in an array indexed by
 * DTAZVConstants. The text constructor cuts a 256-character record at fixed offsets and passes the
 * 140-character name and address block through clsGlobal.decodeDTACode. The parameterless
 * constructor fills each field with spaces of its width, so readers such as
 * MibelixDTAZV.DTAZV2Data can take substrings of a record that was never parsed.
 */
namespace Mibelix.Banco.Parser
{
    public class MibelixDTAZVQRecord
    {
        string[] @field = new string[12];

        public MibelixDTAZVQRecord()
        {
            field[DTAZVConstants.DTAZV_Q_1 ] = "".PadRight(4);
            field[DTAZVConstants.DTAZV_Q_2 ] = "".PadRight(1);
            field[DTAZVConstants.DTAZV_Q_3 ] = "".PadRight(8);
            field[DTAZVConstants.DTAZV_Q_4 ] = "".PadRight(10);
            field[DTAZVConstants.DTAZV_Q_5 ] = "".PadRight(140);
            field[DTAZVConstants.DTAZV_Q_6 ] = "".PadRight(6);
            field[DTAZVConstants.DTAZV_Q_7 ] = "".PadRight(2);
            field[DTAZVConstants.DTAZV_Q_8 ] = "".PadRight(6);
            field[DTAZVConstants.DTAZV_Q_9 ] = "".PadRight(1);
            field[DTAZVConstants.DTAZV_Q_10] = "".PadRight(2);
            field[DTAZVConstants.DTAZV_Q_11] = "".PadRight(8);
            field[DTAZVConstants.DTAZV_Q_12] = "".PadRight(68);
        }

        /// <summary>
        /// The input must have at least 256 characters. A shorter string makes Substring throw, and
        /// the exception passes to the caller.
        /// </summary>
        public MibelixDTAZVQRecord(string q)
        {
            field = new string[12];
            Parse(q);
        }

        /// <summary>
        /// Returns the raw field with its padding. An index outside 0–11 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string Get(int ind)
        {
            return field[ind];
        }

        private void Parse(string q)
        {
            field[DTAZVConstants.DTAZV_Q_1 ] = q.Substring(   0, 4);
            field[DTAZVConstants.DTAZV_Q_2 ] = q.Substring(   4, 1);
            field[DTAZVConstants.DTAZV_Q_3 ] = q.Substring(   5, 8);
            field[DTAZVConstants.DTAZV_Q_4 ] = q.Substring(  13, 10);
            field[DTAZVConstants.DTAZV_Q_5 ] = clsGlobal.decodeDTACode( q.Substring(  23, 140));
            field[DTAZVConstants.DTAZV_Q_6 ] = q.Substring( 163, 6);
            field[DTAZVConstants.DTAZV_Q_7 ] = q.Substring( 169, 2);
            field[DTAZVConstants.DTAZV_Q_8 ] = q.Substring( 171, 6);
            field[DTAZVConstants.DTAZV_Q_9 ] = q.Substring( 177, 1);
            field[DTAZVConstants.DTAZV_Q_10] = q.Substring( 178, 2);
            field[DTAZVConstants.DTAZV_Q_11] = q.Substring( 180, 8);
            field[DTAZVConstants.DTAZV_Q_12] = q.Substring( 188, 68);
        }
    }
}
