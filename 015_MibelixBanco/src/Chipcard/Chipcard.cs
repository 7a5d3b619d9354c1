using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Mibelix.Banco.Chipcard
{
    public interface ICard
    {
        string[] ListReaders();
        void Connect(string Reader, SHARE ShareMode, PROTOCOL PreferredProtocols);
        void Disconnect(DISCONNECT Disposition);
        MIBELIXResponse Transmit(byte[] bCommand);
        void BeginTransaction();
        void EndTransaction(DISCONNECT Disposition);
        byte[] GetAttribute(uint AttribId);
    }

    /// <summary>
    /// Field order follows the PC/SC SCARD_IO_REQUEST header.
    /// </summary>
    public struct SCard_IO_Request
    {
        public uint m_dwProtocol;
        public uint m_cbPciLength;
    }

    public enum SCOPE
    {
        User = 0,       /// The context is a user context, and any database operations are performed within the domain of the user.
        Terminal = 1,   /// The context is that of the current terminal, and any database operations are performed within the domain of that terminal. (Not applicable on Windows NT)
        System = 2      /// The context is the system context, and any database operations are performed within the domain of the system.
    }

    public enum SHARE
    {
        Exclusive = 1,  /// This application is not willing to share this card with other applications.
        Shared = 2,     /// This application is willing to share this card with other applications.
        Direct = 3,     /// This application demands direct control of the reader, so it is not available to other applications. 
        EXCLUSIVE = Exclusive   /// name used by the card-reader setup (014)
    }

    public enum DISCONNECT
    {
        Leave = 0,  /// Don't do anything special on close
        Reset = 1,  /// Reset the card on close.
        Unpower = 2,/// Power down the card on close.
        Eject = 3,  /// Eject the card on close.
        RESETCARD = Reset   /// name used by the card-reader setup (014)
    }

    public enum PROTOCOL
    {
        Undefined = 0,      /// protocol unnegotiated or unknown--don't change value
        T0 = 0x0001,        /// 3.4.2 half-duplex asynchronous character transmission protocol.
        T1 = 0x0002,        /// 3.5.2 half-duplex asynchronous block transmission protocol.
        Raw = 0x00010000,   /// Raw memory access protocol. When a PC/SC component detects such a card, it provides the card to the application
        /// <summary>
        /// unchecked is needed because 0x80000000 exceeds int.MaxValue, and the value wraps to
        /// int.MinValue.
        /// </summary>
        Default = unchecked((int)0x80000000),      /// private use
        T0orT1 = T0|T1,     /// T0 or T1 is fine at this point
        T01 = T0orT1        /// name used by the card-reader setup (014)
    }

    
    /// <summary>
    /// These are bit flags, so one reader state can combine several values.
    /// </summary>
    internal enum CARD_STATE : int
    {
        UNAWARE     = 0x00000000,
        IGNORE      = 0x00000001,
        CHANGED     = 0x00000002,
        UNKNOWN     = 0x00000004,
        UNAVAILABLE = 0x00000008,
        EMPTY       = 0x00000010,
        PRESENT     = 0x00000020,
        ATRMATCH    = 0x00000040,
        EXCLUSIVE   = 0x00000080,
        INUSE       = 0x00000100,
        MUTE        = 0x00000200,
        UNPOWERED   = 0x00000400
    }

    /// <summary>
    /// Sequential layout keeps the declared field order for marshalling to the PC/SC reader state.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SCard_ReaderState
    {
        public string m_szReader;   /// string that represents the reader name.
        public IntPtr m_pvUserData; /// application context sent to/from the card.
        public uint m_dwCurrentState;   /// current state of the reader.
        public uint m_dwEventState; /// reader's updated current state after the update
        public uint m_cbAtr;       
        /// <summary>
        /// SizeConst fixes the marshalled buffer at 36 bytes, and m_cbAtr tells how many hold the
        /// ATR.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=36)]
        public byte[] m_rgbAtr;     /// Buffer that receives the card's answer to reset (ATR) string.
    }

    public delegate void CardInsertedEventHandler(string reader);
    public delegate void CardRemovedEventHandler(string reader);
}
