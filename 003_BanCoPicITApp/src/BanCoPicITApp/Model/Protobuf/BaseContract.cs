/*
 * Lets protobuf-net contracts turn themselves into bytes and back, either plain or wrapped in
 * AES-256 through CryptHelper. The crypt variants take their password from the static
 * CryptHelper.passWd, so it must be set before either is called. T is meant to be the deriving
 * contract itself, so the static Deserialize methods return the concrete type.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using System.IO;


namespace BanCoPicITApp.Model.Protobuf
{
    public abstract class BaseContract<T>
    {
        public static T Deserialize(byte[] serializationBytes)
        {
            T result;

            using (var serializationStream = new MemoryStream(serializationBytes))
            {
                result = ProtoBuf.Serializer.Deserialize<T>(serializationStream);
            }

            return result;
        } 


        public byte[] Serialize()
        {
            byte[] result;

            using (var serializationStream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(serializationStream, this);
                // GetBuffer returns the whole internal buffer, which is usually larger than what
                // was written, so only the first Position bytes are copied; e.g. a 37-byte message
                // in a 256-byte buffer yields a 37-byte array.
                result = new byte[serializationStream.Position];
                byte[] stream = serializationStream.GetBuffer();
                Array.Copy(stream, result, result.Length);
            }

            return result;
        }

        public static T DeserializeCrypt(byte[] serializationBytes)
        {
            T result;

            // Decrypts with whatever CryptHelper.passWd holds at call time, then parses the
            // plaintext as protobuf.
            using (var serializationStream = new MemoryStream(CryptHelper.Aes256Decrypt(serializationBytes)))
            {
                result = ProtoBuf.Serializer.Deserialize<T>(serializationStream);
            }

            return result;
        }

        public byte[] SerializeCrypt()
        {
            byte[] result;

            using (var serializationStream = new MemoryStream())
            {
                // Same trimming as in Serialize; the exact-length plain bytes are what gets
                // encrypted.
                ProtoBuf.Serializer.Serialize(serializationStream, this);
                result = new byte[serializationStream.Position];
                byte[] stream = serializationStream.GetBuffer();
                Array.Copy(stream, result, result.Length);
            }

            // ergibt byte-array kompatibel zu .net bzw. java (= mit padding!)
            return CryptHelper.Aes256Encrypt(result);
        }
    }
}
