/*
 * Splits fixed-width DTAZV text lines into named fields: a T record of 768 characters and a Z
 * record of 256 characters. Each record class keeps its fields in a string array whose slots are
 * chosen by the DTAZVConstants indices. The parameterless constructor fills every slot with blanks
 * of that field's width. The string constructor slices the input at fixed offsets. Callers then
 * read a field with Get and the matching constant.
 */
using System;

namespace Mibelix.Banco.Parser
{
    /// <summary>
    /// Holds the fields of one T record; the slices in Parse are contiguous from offset 0 to 768,
    /// so each field starts where the previous one ends.
    /// </summary>
    public class DtazvTRecord
    {
        /// <summary>
        /// Sized for the 32 T fields that both constructors assign.
        /// </summary>
        string[] field = new string[32];

        /// <summary>
        /// Builds an empty record: each field becomes a run of spaces as wide as its slice in
        /// Parse, e.g. T_9b gets 140 spaces to match Substring(67, 140).
        /// </summary>
        public DtazvTRecord()
        {
            field[DTAZVConstants.DTAZV_T_1] = "".PadRight(4);
            field[DTAZVConstants.DTAZV_T_2] = "".PadRight(1);
            field[DTAZVConstants.DTAZV_T_3] = "".PadRight(8);
            field[DTAZVConstants.DTAZV_T_4a] = "".PadRight(3);
            field[DTAZVConstants.DTAZV_T_4b] = "".PadRight(10);
            field[DTAZVConstants.DTAZV_T_5] = "".PadRight(6);
            field[DTAZVConstants.DTAZV_T_6] = "".PadRight(8);
            field[DTAZVConstants.DTAZV_T_7a] = "".PadRight(3);
            field[DTAZVConstants.DTAZV_T_7b] = "".PadRight(10);
            field[DTAZVConstants.DTAZV_T_8] = "".PadRight(11);
            field[DTAZVConstants.DTAZV_T_9a] = "".PadRight(3);
            field[DTAZVConstants.DTAZV_T_9b] = "".PadRight(140);
            field[DTAZVConstants.DTAZV_T_10a] = "".PadRight(3);
            field[DTAZVConstants.DTAZV_T_10b] = "".PadRight(140);
            field[DTAZVConstants.DTAZV_T_11] = "".PadRight(70);
            field[DTAZVConstants.DTAZV_T_12] = "".PadRight(35);
            field[DTAZVConstants.DTAZV_T_13] = "".PadRight(3);
            field[DTAZVConstants.DTAZV_T_14a] = "".PadRight(14);
            field[DTAZVConstants.DTAZV_T_14b] = "".PadRight(3);
            field[DTAZVConstants.DTAZV_T_15] = "".PadRight(140);
            field[DTAZVConstants.DTAZV_T_16] = "".PadRight(2);
            field[DTAZVConstants.DTAZV_T_17] = "".PadRight(2);
            field[DTAZVConstants.DTAZV_T_18] = "".PadRight(2);
            field[DTAZVConstants.DTAZV_T_19] = "".PadRight(2);
            field[DTAZVConstants.DTAZV_T_20] = "".PadRight(25);
            field[DTAZVConstants.DTAZV_T_21] = "".PadRight(2);
            field[DTAZVConstants.DTAZV_T_22] = "".PadRight(2);
            field[DTAZVConstants.DTAZV_T_23] = "".PadRight(27);
            field[DTAZVConstants.DTAZV_T_24] = "".PadRight(35);
            field[DTAZVConstants.DTAZV_T_25] = "".PadRight(1);
            field[DTAZVConstants.DTAZV_T_26] = "".PadRight(51);
            field[DTAZVConstants.DTAZV_T_27] = "".PadRight(2);
        }

        /// <summary>
        /// The line must be at least 768 characters long, or Substring in Parse throws
        /// ArgumentOutOfRangeException; a null line throws NullReferenceException.
        /// </summary>
        public DtazvTRecord(String t)
        {
            field = new string[32];
            Parse(t);
        }

        /// <summary>
        /// Returns the stored value untrimmed, so blank-padded fields keep their trailing spaces;
        /// an index outside the 32 slots throws IndexOutOfRangeException.
        /// </summary>
        public String Get(int ind)
        {
            return field[ind];
        }

        /// <summary>
        /// Offsets are absolute positions in the line, so changing one width shifts every later
        /// offset: for example, 9b covers 67..206, so 10a must start at 207.
        /// </summary>
        void Parse(String t)
        {
            field[DTAZVConstants.DTAZV_T_1] = t.Substring(0, 4);
            field[DTAZVConstants.DTAZV_T_2] = t.Substring(4, 1);
            field[DTAZVConstants.DTAZV_T_3] = t.Substring(5, 8);
            field[DTAZVConstants.DTAZV_T_4a] = t.Substring(13, 3);
            field[DTAZVConstants.DTAZV_T_4b] = t.Substring(16, 10);
            field[DTAZVConstants.DTAZV_T_5] = t.Substring(26, 6);
            field[DTAZVConstants.DTAZV_T_6] = t.Substring(32, 8);
            field[DTAZVConstants.DTAZV_T_7a] = t.Substring(40, 3);
            field[DTAZVConstants.DTAZV_T_7b] = t.Substring(43, 10);
            field[DTAZVConstants.DTAZV_T_8] = t.Substring(53, 11);
            field[DTAZVConstants.DTAZV_T_9a] = t.Substring(64, 3);
            // Only the longer text fields (9b, 10b, 11, 12, 15, 20, 23, 24) pass through
            // clsGlobal.decodeDTACode. All others are stored exactly as sliced, so their widths
            // match the blank defaults.
            field[DTAZVConstants.DTAZV_T_9b] = clsGlobal.decodeDTACode(t.Substring(67, 140));
            field[DTAZVConstants.DTAZV_T_10a] = t.Substring(207, 3);
            field[DTAZVConstants.DTAZV_T_10b] = clsGlobal.decodeDTACode(t.Substring(210, 140));
            field[DTAZVConstants.DTAZV_T_11] = clsGlobal.decodeDTACode(t.Substring(350, 70));
            field[DTAZVConstants.DTAZV_T_12] = clsGlobal.decodeDTACode(t.Substring(420, 35));
            field[DTAZVConstants.DTAZV_T_13] = t.Substring(455, 3);
            field[DTAZVConstants.DTAZV_T_14a] = t.Substring(458, 14);
            field[DTAZVConstants.DTAZV_T_14b] = t.Substring(472, 3);
            field[DTAZVConstants.DTAZV_T_15] = clsGlobal.decodeDTACode(t.Substring(475, 140));
            field[DTAZVConstants.DTAZV_T_16] = t.Substring(615, 2);
            field[DTAZVConstants.DTAZV_T_17] = t.Substring(617, 2);
            field[DTAZVConstants.DTAZV_T_18] = t.Substring(619, 2);
            field[DTAZVConstants.DTAZV_T_19] = t.Substring(621, 2);
            field[DTAZVConstants.DTAZV_T_20] = clsGlobal.decodeDTACode(t.Substring(623, 25));
            field[DTAZVConstants.DTAZV_T_21] = t.Substring(648, 2);
            field[DTAZVConstants.DTAZV_T_22] = t.Substring(650, 2);
            field[DTAZVConstants.DTAZV_T_23] = clsGlobal.decodeDTACode(t.Substring(652, 27));
            field[DTAZVConstants.DTAZV_T_24] = clsGlobal.decodeDTACode(t.Substring(679, 35));
            field[DTAZVConstants.DTAZV_T_25] = t.Substring(714, 1);
            field[DTAZVConstants.DTAZV_T_26] = t.Substring(715, 51);
            // The last field ends at offset 768, and any characters after it are ignored.
            field[DTAZVConstants.DTAZV_T_27] = t.Substring(766, 2);
        }

    }

    /// <summary>
    /// Holds the fields of one Z record: five contiguous slices covering characters 0 to 256.
    /// </summary>
    public class DtazvZRecord
    {
        string[] field = new string[5];

        /// <summary>
        /// Same blank-default scheme as the T record; the widths 4, 1, 15, 15 and 221 add up to
        /// 256.
        /// </summary>
        public DtazvZRecord()
        {
            field[DTAZVConstants.DTAZV_Z_1] = "".PadRight(4);
            field[DTAZVConstants.DTAZV_Z_2] = "".PadRight(1);
            field[DTAZVConstants.DTAZV_Z_3] = "".PadRight(15);
            field[DTAZVConstants.DTAZV_Z_4] = "".PadRight(15);
            field[DTAZVConstants.DTAZV_Z_5] = "".PadRight(221);
        }

        /// <summary>
        /// Uses the array from the field initializer; the input must be at least 256 characters
        /// long, or Substring throws.
        /// </summary>
        public DtazvZRecord(String z)
        {
            Parse(z);
        }

        public String Get(int ind)
        {
            return field[ind];
        }

        /// <summary>
        /// No Z field goes through decodeDTACode, so Get returns the exact characters of the line.
        /// </summary>
        void Parse(String z)
        {
            field[DTAZVConstants.DTAZV_Z_1] = z.Substring(0, 4);
            field[DTAZVConstants.DTAZV_Z_2] = z.Substring(4, 1);
            field[DTAZVConstants.DTAZV_Z_3] = z.Substring(5, 15);
            field[DTAZVConstants.DTAZV_Z_4] = z.Substring(20, 15);
            field[DTAZVConstants.DTAZV_Z_5] = z.Substring(35, 221);
        }

    }
}
