using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Linq;




namespace Mibelix.Banco.Scraping.Wizard
{
    /// <summary>
    /// This class uses a symmetric key algorithm (Rijndael/AES) to encrypt and 
    /// decrypt data. As long as encryption and decryption routines use the same
    /// parameters to generate the keys, the keys are guaranteed to be the same.
    /// The class uses static functions with duplicate code to make it easier to
    /// demonstrate encryption and decryption logic. In a real-life application, 
    /// this may not be the most efficient way of handling encryption, so - as
    /// soon as you feel comfortable with it - you may want to redesign this class.
    /// </summary>
    /// 
    public static class Crypter
    {
        // This constant is used to determine the keysize of the encryption algorithm 
        //in bits.We divide this by 8 within the code below to get the equivalent number 
        //of bytes.
        private const int Keysize = 256;

        // This constant determines the number of iterations for the password bytes 
        //generation function.
        private const int DerivationIterations = 1000;
        public static string _key = null;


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
                symmetricKey.BlockSize = 256;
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
                            int position = 0;
                            Array.Copy(saltStringBytes, 0, cipherTextBytes, position, saltStringBytes.Length );
                            position += saltStringBytes.Length;
                            Array.Copy(ivStringBytes, 0, cipherTextBytes, position, ivStringBytes.Length);
                            position += ivStringBytes.Length;
                            Array.Copy(memoryStream.ToArray(), 0, cipherTextBytes, position, memoryStream.Length);
                            memoryStream.Close();
                            cryptoStream.Close();
                            return Convert.ToBase64String(cipherTextBytes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts specified ciphertext using Rijndael symmetric key algorithm.
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="cipherText">
        /// Base64-formatted ciphertext value.
        /// </param>
        /// <param name="passPhrase">
        /// Passphrase from which a pseudo-random password will be derived. The
        /// derived password will be used to generate the encryption key.
        /// Passphrase can be any string. In this example we assume that this
        /// passphrase is an ASCII string.
        /// </param>
        /// <returns>
        /// Decrypted string value.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if any of the specified parameters is null.
        /// </exception>
        /// <exception cref="System.FormatException">
        /// Thrown if ciphertext is not a valid base64-formatted string.
        /// </exception>
        /// <exception cref="System.Security.Cryptography.CryptographicException">
        /// Thrown if any of the cryptographic operations have failed.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when encoding is not supported.
        /// </exception>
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
            var saltStringBytes = new byte[32];
            Array.Copy(cipherTextBytesWithSaltAndIv, 0, saltStringBytes, 0, saltStringBytes.Length);
            // Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
            var ivStringBytes = new byte[32];
            Array.Copy(cipherTextBytesWithSaltAndIv, 32, ivStringBytes, 0, ivStringBytes.Length);
            // Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
            var cipherTextBytes = new byte[cipherTextBytesWithSaltAndIv.Length - 64];
            Array.Copy(cipherTextBytesWithSaltAndIv, 64, cipherTextBytes, 0, cipherTextBytes.Length);

            var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
            var keyBytes = password.GetBytes(Keysize / 8);
            using (var symmetricKey = new RijndaelManaged())
            {
                symmetricKey.BlockSize = 256;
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
            var randomBytes = new byte[32];  
            var rngCsp = new RNGCryptoServiceProvider();
            rngCsp.GetBytes(randomBytes);
            return randomBytes;
        }
        private static void GenerateKey() 
        {
            string e = Math.E.ToString().Replace(",", "").Replace(".", "");
            int l = e.Length;
            string pi = Math.PI.ToString().Replace(",", "").Replace(".", "");

            for (int i = 0; i < l; i++) {
                string z = (e[i].ToString());
                Random r = new Random(int.Parse(z)); 
                int o = r.Next(l);
                _key = _key + pi[o].ToString();
            }

        }

    }
}
