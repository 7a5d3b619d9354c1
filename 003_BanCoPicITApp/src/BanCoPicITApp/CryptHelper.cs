using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BanCoPicITApp
{
    public class CryptHelper
    {
        private static string RsaPublicKey = "<RSAKeyValue><Modulus>y1Knr0CiqSRzrWDzjNHuwTbbwnCCW8Sy8UnhFJgPb63lOQdxmpuuuN2LVcBbphVRBv18rmK6u4bnx+Jsg+J79KmnNj9Z2PEecfB2+hFqVakySoKUvPHBU5nK+RPnZqYPIsRfG8rlGNGPmw94WVOPiNaocA2eaU0Rk9ibx0wVKXMO+irAgHUdpX1oa474B8ifqkVtBeZ8VBhrKbHZXAZHlHnH5L7qyXuJwcNWTlmWuJf0v7SZy4toxBZdd7nER3hYdyqmHzqjJBPw16L9+Lml/a1IWMQAo7sjtJDGZx9T5Qk5y2FJPNGuefSH9A8RE4U9emKFzO7Z+h3BUTMCWgHU7w==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        private static string RsaPublicAndPrivateKey = "RSA_PRIVATE_KEY_PLACEHOLDER";

        private static readonly byte[] Salt = Convert.FromBase64String("PlaceholderForSaltBase64");

        /// <summary>
        ///   The number of iterations used in Rfc2898DeriveBytes
        ///   In Rfc2898DeriveBytes SHA1 is used as pseudo-random function
        ///   to PBKDF2 (Password-Based-Key-Derivation-Function 2)
        /// </summary>
        private const int ITERATIONS = 1680;
        private static SymmetricAlgorithm aes;
        public static string passWd;

        public static SymmetricAlgorithm AES
        {
            get { 
                aes = InitSymmetric(new AesManaged(), passWd, 256);
                return aes;
            }
        }

        public static byte[] Aes256Encrypt(string data, string password)
        {
            return Aes256Encrypt(Encoding.UTF8.GetBytes(data), password);
        }

        public static byte[] Aes256Encrypt(byte[] data, string password)
        {
            return Transform(data, InitSymmetric(new AesManaged(), password, 256).CreateEncryptor);
        }

        public static byte[] Aes256Encrypt(byte[] data)
        {
            return Aes256Encrypt(data, passWd);
        }

        public static byte[] Aes256Decrypt(byte[] data, string password)
        {
            return Transform(data, InitSymmetric(new AesManaged(), password, 256).CreateDecryptor);
        }

        public static byte[] Aes256Decrypt(byte[] data)
        {
            return Aes256Decrypt(data, passWd);
        }

        /// <summary>Decrypts the byte array and return this as string decoded in UTF8</summary>
        /// <param name="data">the encrypted bytes as byte array</param>
        /// <param name="password">the password</param>
        /// <returns>the decrypted byte array decoded as UTF8 string</returns>
        public static string Aes256DecryptAsString(byte[] data, string password)
        {
            byte[] decryptedValue = Aes256Decrypt(data, password);
            return Encoding.UTF8.GetString(decryptedValue);
        }

        /// <summary>Decrypts the byte array , encoded in hex as string and returns this as string decoded in UTF8</summary>
        /// <param name="data">the encrypted bytes, encoded in hex as string</param>
        /// <param name="password">the password</param>
        /// <returns>the decrypted byte array decoded as UTF8 string</returns>
        public static string Aes256DecryptAsString(string data, string password)
        {
            byte[] value = HexStringToByteArray(data);
            var decryptedValue = Aes256Decrypt(value, password);
            return Encoding.UTF8.GetString(decryptedValue);
        }


        private static SymmetricAlgorithm InitSymmetric(SymmetricAlgorithm algorithm, string password, int keyBitLength)
        {
            Rfc2898DeriveBytes pwdGen = new Rfc2898DeriveBytes(password, Salt, ITERATIONS);

            if (!algorithm.ValidKeySize(keyBitLength))
                throw new InvalidOperationException("Invalid size key");

            algorithm.Key = pwdGen.GetBytes(keyBitLength / 8);
            algorithm.IV = pwdGen.GetBytes(algorithm.BlockSize / 8);
            return algorithm;
        }


        private static byte[] Transform(byte[] bytes, Func<ICryptoTransform> selectCryptoTransform)
        {
            using (var source = new MemoryStream())
            {
                using (var target = new CryptoStream(source, selectCryptoTransform(), CryptoStreamMode.Write))
                    target.Write(bytes, 0, bytes.Length);

                return source.ToArray();
            }
        }

        /// <summary>decrypts the byte array under the use of the private key implemented
        /// and returns the decrypted bytes
        /// </summary>
        public static byte[] RsaDecrypt(byte[] bytes)
        {
            return RsaDecrypt(bytes, RsaPublicAndPrivateKey);
        }

        public static byte[] RsaDecrypt(byte[] bytes, string key)
        {
            RSA decryptionCryptoService = new RSACryptoServiceProvider();
            decryptionCryptoService.FromXmlString(key);

            return ((RSACryptoServiceProvider)decryptionCryptoService).Decrypt(bytes, false);
        }

        public static byte[] RsaEncrypt(string data)
        {
            return RsaEncrypt(data, RsaPublicKey);
        }

        public static byte[] RsaEncrypt(string data, string key)
        {
            return RsaEncrypt(Encoding.UTF8.GetBytes(data), key);
        }

        /// <summary>encodes an byte array under the use of the public key implemented and returns the encrypted byte array
        /// befor you call this method you should base64 encode bytes if need
        /// </summary>
        /// <exception cref="CryptographicException">throws an exception</exception>
        public static byte[] RsaEncrypt(byte[] bytes)
        {
            return RsaEncrypt(bytes, RsaPublicKey);
        }

        /// <exception cref="CryptographicException">throws an exception</exception>
        public static byte[] RsaEncrypt(byte[] bytes, string key)
        {
            RSA encryptionCryptoService = new RSACryptoServiceProvider();
            encryptionCryptoService.FromXmlString(key);

            return ((RSACryptoServiceProvider)encryptionCryptoService).Encrypt(bytes, false);
        }


        /// <summary>
        /// derives a 20 byte key from password and generate a sha512 hash where the result is encoded as string
        /// </summary>
        public static string BuildDerivedPasswordHash(string password)
        {
            var rfc2898DeriveBytes = new Rfc2898DeriveBytes(password, Salt, ITERATIONS);
            byte[] result20 = rfc2898DeriveBytes.GetBytes(20);
            byte[] resultNow = Sha512HashBytes(result20);
            return BytesToHexString(resultNow);
        }

        /// <summary>
        /// derives a 20 byte key from password and generate a sha512 hash where the result is encoded as string and returned as byte array
        /// </summary>
        public static byte[] BuildDerivedPasswordHashAsByteArray(string password)
        {
            return Encoding.ASCII.GetBytes(BuildDerivedPasswordHash(password));
        }

        public static byte[] Sha512HashBytes(string pass)
        {
            byte[] toHash = Encoding.UTF8.GetBytes(pass);
            return Sha512HashBytes(toHash);
        }

        public static byte[] Sha512HashBytes(byte[] pass)
        {
            using (var sha512 = new SHA512Managed())
            {
                return sha512.ComputeHash(pass);
            }
        }

        public static string BytesToHexString(byte[] buf)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in buf)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static byte[] HexStringToByteArray(string hex)
        {
            int numChars = hex.Length;
            byte[] bytes = new byte[numChars / 2];
            for (int i = 0; i < numChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

    }
}
