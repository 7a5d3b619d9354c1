using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Mibelix.Banco.Scraping.Classes
{
    public static class Crypter
    {
        // This constant is used to determine the keysize of the encryption algorithm in bits. 
        // We divide this by 8 within the code below to get the equivalent number of bytes.
        private const int Keysize = 256;
 
        // This constant determines the number of iterations for the password bytes generation function.
        private const int DerivationIterations = 1000;
 
        public static String _key = null;
        /// <summary>
        /// Encrypts a string
        /// </summary>
        /// <param name="plainText">Text to be encrypted</param>
        /// <param name="passPhrase">Password to encrypt with. Can be null</param>
        public static string Encrypt(string plainText, string passPhrase)
        {
            if (String.IsNullOrEmpty(passPhrase))
            {
                if (_key == null) GenerateKey();

                passPhrase = _key;
            }
            
            // Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
            // so that the same Salt and IV values can be used when decrypting.  
            var saltStringBytes = Generate256BitsOfRandomEntropy();
            var ivStringBytes = Generate256BitsOfRandomEntropy();
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
            var keyBytes = password.GetBytes(Keysize / 8);
            using (var symmetricKey = new RijndaelManaged())
            {
                symmetricKey.BlockSize = Keysize;
                symmetricKey.Mode = CipherMode.CBC;
                symmetricKey.Padding = PaddingMode.PKCS7;
                using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                            cryptoStream.FlushFinalBlock();
                            // Create the final bytes as a concatenation of the random salt bytes, the random iv bytes and the cipher bytes.
                            var cipherTextBytes = new byte[saltStringBytes.Length + ivStringBytes.Length + memoryStream.Length];                            
                            var index = 0;
                            Array.Copy(saltStringBytes, 0, cipherTextBytes, index, saltStringBytes.Length);
                            index += saltStringBytes.Length;
                            Array.Copy(ivStringBytes, 0, cipherTextBytes, index, ivStringBytes.Length);
                            index += ivStringBytes.Length;
                            Array.Copy(memoryStream.ToArray(), 0, cipherTextBytes, index, memoryStream.Length);
 
                            memoryStream.Close();
                            cryptoStream.Close();
                            return Convert.ToBase64String(cipherTextBytes);
                        }
                    }
                }
            }
        }
 
        /// <summary>
        /// Decrypts a given string
        /// </summary>
        /// <param name="cipherText">Base64 encoded data to decrypt</param>
        /// <param name="passPhrase">Password to decrypt with. Can be null</param>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            if (String.IsNullOrEmpty(passPhrase))
            {
                if (_key == null) GenerateKey();

                passPhrase = _key;
            }            
            
            // Get the complete stream of bytes that represent:
            // [32 bytes of Salt] + [32 bytes of IV] + [n bytes of CipherText]
            var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
            // Get the saltbytes by extracting the first 32 bytes from the supplied cipherText bytes.
            var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
            // Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
            var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
            // Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
            var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();

            var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
            var keyBytes = password.GetBytes(Keysize / 8);
            using (var symmetricKey = new RijndaelManaged())
            {
                symmetricKey.BlockSize = Keysize;
                symmetricKey.Mode = CipherMode.CBC;
                symmetricKey.Padding = PaddingMode.PKCS7;
                using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
                {
                    using (var memoryStream = new MemoryStream(cipherTextBytes))
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            var plainTextBytes = new byte[cipherTextBytes.Length];
                            var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                            memoryStream.Close();
                            cryptoStream.Close();
                            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                        }
                    }
                }
            }
        }
        private static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                // Fill the array with cryptographically secure random bytes.
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }

        private static void GenerateKey()
        { 
            String e = Math.E.ToString().Replace(",","").Replace(".","");
            int len = e.Length;
            String PI = Math.PI.ToString().Replace(",", "").Replace(".", "");
            for (int i = 0; i < len; i++)
            {
                String a = e[i].ToString();
                Random r = new Random(int.Parse(a));
                int j = r.Next(len);
                _key += PI[j].ToString();
            } 
        }       
    }
}
