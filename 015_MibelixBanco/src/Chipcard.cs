/*
 * Builds hex strings for an optical TAN code from a start code and up to three data fields. Helper
 * supplies the pieces: hex and decimal conversion, odd-length padding, a digit-only test, a
 * Luhn-style check digit and an XOR check digit over hex digits. OpticTanV3 and OpticTanV4 take
 * their fields only through the constructor and build the whole string again on each read of Code.
 * Code is a two-digit length, then each field as a header and either BCD digits or character
 * codes, then the Luhn digit and the XOR digit. OpticTanV3 changes its rules by a version number.
 * OpticTanV4 puts a control byte into the start code and lets one field grow to 36 characters.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Security.Cryptography;

namespace Mibelix.Banco
{
    namespace Chipcard
    {
        public class Helper
        {
            /// <summary>
            /// Appends fill only when the length is odd, so a digit string fills whole bytes: "123"
            /// with "F" gives "123F", and even-length input comes back unchanged.
            /// </summary>
            public static string Rfill(string input, string fill)
            {
                if ((input.Length % 2) != 0 )
                {
                    input += fill;
                }
                return input;
            }

            /// <summary>
            /// Same odd-length rule as Rfill, but fill goes in front: "123" gives "F123".
            /// </summary>
            public static string Lfill(string input, string fill)
            {
                if ((input.Length % 2) != 0 )
                {
                    input = fill + input;
                }
                return input;
            }

            public static string IntToHex(int input)
            {
                return IntToHex(input, false);
            }

            /// <summary>
            /// Gives uppercase hex with no leading zeros; padding only turns a one-digit result
            /// into two, so 10 gives "A" or "0A", and 255 gives "FF" either way.
            /// </summary>
            public static string IntToHex(int input, bool padding)
            {
                string i = Convert.ToString(input, 16).ToUpper();
                if (padding && i.Length == 1) { i = "0" + i; }
                return i;
            }

            public static int HexToInt(string input)
            {
                return Convert.ToInt32(input, 16);
            }

            public static int DecToInt(string input)
            {
                return Convert.ToInt32(input, 10);
            }

            /// <summary>
            /// Adds up the decimal digits of a non-negative number by recursion, so 16 gives 1 + 6
            /// = 7; values below 10 come back unchanged.
            /// </summary>
            public static int SumOfDigits(int i)
            {
                if (i < 10)
                {
                    return i;
                }
                else
                {
                    return SumOfDigits(i / 10) + (i % 10);
                }
            }

            /// <summary>
            /// Adding 16 forces a five-bit binary string for inputs 0 to 15, and dropping its first
            /// character leaves four bits: 5 becomes 21, then "10101", then "0101".
            /// </summary>
            public static string ToBin(int i)
            {
                string input = Convert.ToString(i + 16, 2);
                return input.Substring(1, 4);
            }

            /// <summary>
            /// Reads each character as one hex digit. Digits at odd positions are doubled and their
            /// decimal digits summed. The other digits are added as they are when version is 1,
            /// otherwise through SumOfDigits.
            /// </summary>
            public static string CompLuhn(string input, int version)
            {
                int sum = 0;
                for (int i = 0; i < input.Length; i++)
                {
                    if ((i % 2) != 0)
                    {
                        sum += SumOfDigits(2 * HexToInt(input.Substring(i, (i + 1) - i)));
                        continue;
                    }
                    if (version == 1)
                    {
                        sum += HexToInt(input.Substring(i, (i + 1) - i));
                        continue;
                    }
                    else
                    {
                        sum += SumOfDigits(HexToInt(input.Substring(i, (i + 1) - i)));
                    }
                }
                // The result is what tops the sum up to a multiple of ten, one character from "0"
                // to "9". For "1234" with version 2 the terms are 1, 4, 3 and 8, the sum is 16, so
                // the result is "4".
                sum %= 10;
                if (sum != 0)
                {
                    sum = 10 - sum;
                }
                return IntToHex(sum);
            }

            /// <summary>
            /// Defaults to version 2, the rule that OpticTanV4 uses.
            /// </summary>
            public static string CompLuhn(string input)
            {
                return CompLuhn(input, 2);
            }

            /// <summary>
            /// XORs every hex digit of the input into a single hex character; an empty string gives
            /// "0".
            /// </summary>
            public static string CompXor(string input)
            {
                int xor = 0;
                int length = input.Length;
                for (int i = 0; i < length; i++)
                {
                    xor ^= Convert.ToInt32(input.Substring(i, (i + 1) - i), 0x10);
                }
                return IntToHex(xor);
            }

            /// <summary>
            /// True when every character parses as a decimal digit, and also for an empty string;
            /// the first failed parse ends the check through the caught exception.
            /// </summary>
            public static bool BcdOk(string input)
            {
                try
                {
                    for (int i = 0; i < input.Length; i++) DecToInt(input[i].ToString());
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Each character becomes its ISO 8859-1 code in hex, so "Ä" gives "C4"; characters
            /// above 0xFF are left out.
            /// </summary>
            public static string ToHex(string input)
            {
                string str = "";
                for (int i = 0; i < input.Length; i++)
                {
                    if (input[i] < 0x100)
                    {
                        str = str + IntToHex(input[i]);
                    }
                }
                return str;
            }
        }

        /// <summary>
        /// Takes a start code of up to 8 characters and two fields of up to 12; version chooses the
        /// length rule, the side of the BCD fill and the Luhn variant.
        /// </summary>
        public class OpticTanV3
        {
            private int version = 3;
            private string startCode = "";
            private string bde1 = "";
            private string bde2 = "";

            public virtual string Code
            {
                get
                {
                    string dataStartCode = "";
                    string dataBde1 = "";
                    string dataBde2 = "";
                    string length = "";

                    // Each field becomes a type digit and a length digit followed by its data, or
                    // nothing at all when the field is empty.
                    dataStartCode = toData(startCode, 8);
                    dataBde1 = toData(bde1, 12);
                    dataBde2 = toData(bde2, 12);

                    string dataSection = dataStartCode + dataBde1 + dataBde2;

                    // Version 1 counts only the data bytes, and every other version counts one
                    // byte more.
                    switch (version)
                    {
                        case 1:
                            length = Helper.IntToHex(dataSection.Length / 2);
                            break;
                        default:
                            length = Helper.IntToHex((dataSection.Length / 2) + 1);
                            break;
                    }
                    if (length.Length == 1) length = "0" + length;
                    // The XOR digit covers the length and the data section but not the Luhn digit.
                    string xor = Helper.CompXor(length + dataSection);

                    // The Luhn input skips each field's two-character header, and the start code
                    // must not be empty, because Substring(2) on an empty data string throws.
                    // Example, version 3 with start code "1234" and empty fields: data "021234",
                    // length "04", Luhn "4", XOR "2", so the code is "0402123442".
                    string luhnInput = dataStartCode.Substring(2, dataStartCode.Length - 2);
                    if (dataBde1.Length > 2) luhnInput += dataBde1.Substring(2, dataBde1.Length - 2);
                    if (dataBde2.Length > 2) luhnInput += dataBde2.Substring(2, dataBde2.Length - 2);

                    string luhn = Helper.CompLuhn(luhnInput, version);
                    return length + dataSection + luhn + xor;
                }
            }


            public OpticTanV3(string aStartCode, string aBde1, string aBde2, int aVersion)
            {
                startCode = aStartCode;
                bde1 = aBde1;
                bde2 = aBde2;
                version = aVersion;
            }

            /// <summary>
            /// Throws on input longer than max_length; digit-only input goes to BCD and anything
            /// else to character codes.
            /// </summary>
            private string toData(string input, int max_length)
            {
                if (input.Length > max_length)
                {
                    throw new Exception("'" + input + "' überschreitet die Länge " + max_length.ToString() + " Zeichen");
                }
                if (input.Length == 0) return "";
                else if (Helper.BcdOk(input))
                {
                    return toBcd(input);
                }
                else
                {
                    return toAscii(input);
                }
            }

            /// <summary>
            /// The header is "1" plus the character count as one hex digit, which the 12-character
            /// limit keeps to one digit: "AB" gives "124142".
            /// </summary>
            private string toAscii(string input)
            {
                string type = "1";
                string length = null;
                string data = null;

                data = Helper.ToHex(input);
                length = Helper.IntToHex(input.Length);

                return type + length + data;
            }

            /// <summary>
            /// The header is "0" plus the byte count after padding: "12345" gives "0312345F" from
            /// version 3 on and "03F12345" in versions 1 and 2.
            /// </summary>
            private string toBcd(string input)
            {
                string type = "0";
                string length = null;
                string data = null;

                switch (version)
                {
                    case 1:
                    case 2:
                        data = Helper.Lfill(input, "F");
                        break;
                    default:
                        data = Helper.Rfill(input, "F");
                        break;
                }

                length = Helper.IntToHex(data.Length / 2);

                return type + length + data;
            }
        }

        /// <summary>
        /// Unlike OpticTanV3, each field header is a full byte, the start code carries a control
        /// byte, and there is a third field.
        /// </summary>
        public class OpticTanV4
        {
            private string _startCode = "";
            private string _bde1 = "";
            private string _bde2 = "";
            private string _bde3 = "";
            private string _control = "";
            public string Startcode { get { return _startCode; } }
            public string bde1 { get { return _bde1; } }
            public string bde2 { get { return _bde2; } }
            public string bde3 { get { return _bde3; } }

            public virtual string Code
            {
                get
                {
                    // Stores "01" in the field on the first read when no control byte is set, so
                    // later reads reuse it.
                    if (_control.Length == 0) { _control = "01"; }

                    int maxStartcode = 12;
                    int maxBde1 = 12;
                    int maxBde2 = 12;
                    int maxBde3 = 12;
                    // Only the first field, in order, that is longer than 12 characters may reach
                    // 36; a later long field still fails against the limit of 12.
                    if (_bde1.Length > 12) {
                        maxBde1 = 36;
                    } else if (_bde2.Length > 12) {
                        maxBde2 = 36;
                    } else if (_bde3.Length > 12) {
                        maxBde3 = 36;
                    }           

                    // Only the start code gets the control byte, which sets the 0x80 bit in its
                    // header.
                    string startCode = ToData(_startCode, maxStartcode, _control);
                    string bde1 = ToData( _bde1, maxBde1 );
                    string bde2 = ToData( _bde2, maxBde2 );
                    string bde3 = ToData( _bde3, maxBde3 );
                    // An empty field encodes as "00". Trailing empty fields are dropped, but an
                    // empty field followed by a filled one keeps its "00".
                    if (_bde3.Length == 0) { bde3 = ""; }
                    if (_bde3.Length == 0 && _bde2.Length == 0) { bde2 = ""; }
                    if (_bde3.Length == 0 && _bde2.Length == 0 && _bde1.Length == 0) { bde1 = ""; }

                    string dataSection = startCode + bde1 + bde2 + bde3;
                    // The data section's byte count plus one, always as two hex digits.
                    string length = Helper.IntToHex( ( dataSection.Length / 2 ) + 1, true );

                    // The start code's part begins with the control byte, so it counts toward the
                    // Luhn digit too. Example, start code "1234" and no fields: data "82011234",
                    // length "05", Luhn input "011234" gives "2", XOR gives "A", so the code is
                    // "05820112342A".
                    string luhnInput = startCode.Substring( 2, startCode.Length - 2);
                    if ( bde1.Length > 2) luhnInput += bde1.Substring( 2, bde1.Length - 2);
                    if ( bde2.Length > 2) luhnInput += bde2.Substring( 2, bde2.Length - 2);
                    if ( bde3.Length > 2) luhnInput += bde3.Substring( 2, bde3.Length - 2);

                    string luhn = Helper.CompLuhn( luhnInput );

                    string xor = Helper.CompXor(length + dataSection);
                    return length + dataSection + luhn + xor;
                }
            }

            public OpticTanV4(string aStartCode, string aBde1, string aBde2, string aBde3)
            {
                _startCode = aStartCode;
                _bde1 = aBde1;
                _bde2 = aBde2;
                _bde3 = aBde3;
            }

            private string ToData(string input, int maxLength)
            {
                return ToData( input, maxLength, "" );
            }

            /// <summary>
            /// A subclass can override this; cb goes between the header and the data.
            /// </summary>
            public virtual string ToData(string input, int maxLength, string cb)
            {
                if (input.Length > maxLength)
                {
                    throw new Exception("'" + input + "' überschreitet die Länge von " + maxLength.ToString() + " Zeichen");
                }
                return (Helper.BcdOk(input) ? toBcd(input, cb) : toAscii(input, cb));
            }

            private static string toBcd(string input, string cb)
            {
                // Pads digits on the right with F to whole bytes, as OpticTanV3 does from version
                // 3 on.
                string str = Helper.Rfill(input, "F");
                return (compLde(str, false, cb) + compCb(cb) + str);
            }

            private static string toAscii(string input, string cb)
            {
                return (compLde(input, true, cb) + compCb(cb) + Helper.ToHex(input));
            }

            private static string compCb(string cb)
            {
                return cb;
            }

            /// <summary>
            /// Header byte: 0x40 marks character data, 0x80 a following control byte, and the low
            /// bits give the length, in characters or in BCD bytes. "AB" gives "42"; start code
            /// "1234" with a control byte gives 128 + 2, "82".
            /// </summary>
            private static string compLde(string input, bool asc, string cb)
            {
                int x = 0;
                x += (asc) ? 64 : 0;
                x += (cb.Length != 0) ? 128 : 0;
                if (asc) x += input.Length; else x += input.Length / 2;
                return Helper.IntToHex(x,true);
            }
        }
    }
}
