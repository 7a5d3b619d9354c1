/*
 * Replaces each character with code 32 to 122 by the character at the matching position of a fixed
 * alphabet, reverses that by lookup, and GenerateKey produces a random ordering of the same range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Mibelix.Banco.Db
{
    public static class clsSubCrypt
    {
        /// <summary>
        /// Position i holds the substitute for the character with code FROM_ASCII + i; Decrypt
        /// finds positions with IndexOf, so each character may appear only once.
        /// </summary>
        private const string KEY = 
            "u;i=YePd,?D4r6gJh)R3o09:I!Wl c.<O#kSvQt/L'E_8]n1-V*^`f&+U%@myAjH75bwNCXF>MqspZ$a2K\\T[GxzB(\"";
        private const int FROM_ASCII = 32;
        private const int TIL_ASCII = 122;

        /// <summary>
        /// A space (32) maps to KEY[0] and 'A' (65) to KEY[33]; a character below 32 or beyond the
        /// alphabet throws IndexOutOfRangeException.
        /// </summary>
        public static string Encrypt(string plainText)
        {
            char[] cipherTextChars = new char[plainText.Length];
            for (int i = 0; i < plainText.Length; i++)
            {
                int idx = ((int)plainText[i]) - FROM_ASCII;
                cipherTextChars[i] = KEY[idx];
            }
            return new string(cipherTextChars);
        }

        public static string Decrypt(string cipherText)
        {
            char[] plainTextChars = new char[cipherText.Length];
            for (int i = 0; i < cipherText.Length; i++)
            {
                // A character missing from KEY gives IndexOf -1 and decodes to code 31.
                int idx = KEY.IndexOf(cipherText[i]) + FROM_ASCII;
                plainTextChars[i] = Convert.ToChar(idx);
            }
            return new string(plainTextChars);
        }

        /// <summary>
        /// Draws the 91 characters 32 to 122 one at a time from a random position of the remaining
        /// pool, so each appears exactly once.
        /// </summary>
        public static string GenerateKey()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = FROM_ASCII; i <= TIL_ASCII; i++)
            {
                char c = Convert.ToChar(i);
                builder.Append(c);
            }
            StringBuilder rndKey = new StringBuilder();
            using (var rnd = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                byte[] buf = new byte[4];
                while (builder.Length > 0)
                {
                    rnd.GetBytes(buf);
                    int pos = (int)(BitConverter.ToUInt32(buf, 0) % (uint)builder.Length);
                    rndKey.Append(builder[pos]);
                    builder.Remove(pos, 1);
                }
            }
            return rndKey.ToString();
        }
    }
}
