// Stand-in for the card-reader driver layer: PC/SC (winscard) behind ICard, and the vendors'
// CT-API DLLs (CT_init/CT_close) that the card-reader setup loads by file name. The readers are
// devices that are not here: this stand-in behaves like a machine with no reader attached. The
// reader list is empty, a connection fails as PC/SC does for an unknown reader, and a CT-API
// driver file loads but finds no terminal at its port.
using System;
using System.IO;

namespace Mibelix.Banco.Chipcard
{
    /// <summary>
    /// PC/SC access without any reader attached.
    /// </summary>
    public class CardNative : ICard
    {
        public string[] ListReaders()
        {
            return new string[0];
        }

        /// <summary>
        /// Fails like SCardConnect for a reader that is not there (SCARD_E_UNKNOWN_READER).
        /// </summary>
        public void Connect(string Reader, SHARE ShareMode, PROTOCOL PreferredProtocols)
        {
            throw new Exception("SCardConnect: Der Kartenleser '" + Reader + "' ist nicht angeschlossen (0x80100009)");
        }

        /// <summary>
        /// Without a connection there is nothing to release.
        /// </summary>
        public void Disconnect(DISCONNECT Disposition)
        {
        }

        public MIBELIXResponse Transmit(byte[] bCommand)
        {
            throw NotConnected();
        }

        public void BeginTransaction()
        {
            throw NotConnected();
        }

        public void EndTransaction(DISCONNECT Disposition)
        {
            throw NotConnected();
        }

        public byte[] GetAttribute(uint AttribId)
        {
            throw NotConnected();
        }

        private static Exception NotConnected()
        {
            return new InvalidOperationException("Keine Verbindung zu einem Kartenleser (0x80100003)");
        }
    }

    /// <summary>
    /// One loaded CT-API driver at a time, as the card-reader setup uses it. Return codes as in
    /// CT-API: 0 OK, -1 invalid parameter, -8 CT error, -128 host transport error.
    /// </summary>
    public static class CtApiTreiber
    {
        private static string mTreiber;

        /// <summary>
        /// A driver loads when its file is there.
        /// </summary>
        public static bool Load(string sDll)
        {
            mTreiber = File.Exists(sDll) ? sDll : null;
            return mTreiber != null;
        }

        public static void Free()
        {
            mTreiber = null;
        }

        /// <summary>
        /// No terminal answers at any port: -8; without a loaded driver -128.
        /// </summary>
        public static sbyte CT_init(ushort ctn, ushort pn)
        {
            return (sbyte)(mTreiber == null ? -128 : -8);
        }

        /// <summary>
        /// No terminal was opened, so the terminal number is invalid.
        /// </summary>
        public static sbyte CT_close(ushort ctn)
        {
            return -1;
        }
    }
}
