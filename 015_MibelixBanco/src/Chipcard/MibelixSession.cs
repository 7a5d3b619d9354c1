/*
 * Holds the mutable state of one chipcard session in settable properties: card number and key
 * buffers, user indices, a PIN and status flags for the card, PIN and terminal. It has no
 * behaviour beyond a constructor that sizes the byte buffers and resets the status values.
 */
using System;

namespace Mibelix.Banco.Chipcard
{
    public class MibelixSession
    {
        public byte[] CardNr { get; set; }
        public byte[] DGV_KeyData { get; set; }
        public Mibelix.Banco.Crypt.eVersion CardType { get; set; }
        public bool IsSECCOS6 { get; set; }
        public bool IsSecoder { get; set; }
        public bool IsCard_OK { get; set; }
        public bool IsPIN_OK { get; set; }
        public bool IsDDV { get; set; }
        public string pin { get; set; }
        public byte[] ef_id { get; set; }
        public int iUser { get; set; }
        public int iUserCnt { get; set; }
        public int iDefaultUser { get; set; }
        public byte[] Sequence { get; set; }
        public int zka_zustand { get; set; }
        public byte[] Key_Nr { get; set; }
        public string BenutzerkennungBank { get; set; }
        public bool gbSign_Crypt_same { get; set; }
        public bool HasPinPad { get; set; }
        public UInt16 com { get; set; }
        public UInt16 ctn { get; set; }
        public int hDLL { get; set; }
        public bool IsProtokoll { get; set; }
        public bool IsDLL_load { get; set; }
        public bool IsCT_Open { get; set; }

        /// <summary>
        /// The buffers get fixed lengths (5, 16, 18 and 4 bytes), while ef_id stays null until it
        /// is set.
        /// </summary>
        public MibelixSession()
        {
            CardNr = new byte[5];
            DGV_KeyData = new byte[16];
            Key_Nr = new byte[18];
            Sequence = new byte[4];
            IsSECCOS6 = false;
            IsCard_OK = false;
            IsPIN_OK = false;
            IsDDV = false;
            // The PIN starts empty rather than null, so string checks on it need no null test.
            pin = "";
            // The chained assignment zeroes both counters, and iDefaultUser keeps its default of
            // 0.
            iUser = iUserCnt = 0;
        }
    }
}
