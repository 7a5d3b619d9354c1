/*
 * Protobuf contract for an export payload: eight strings, a string array and a byte array, tagged
 * 1 to 10. The tag numbers are what goes on the wire, so changing them breaks reading data already
 * written.
 */
using ProtoBuf;

namespace BanCoPicITApp.Model.Protobuf
{
    [ProtoContract]
    public class PicITEncryption: BaseContract<PicITEncryption>
    {
        [ProtoMember(1)]
        public string picITData { get; set; }

        [ProtoMember(2)]
        public string Konto { get; set; }

        [ProtoMember(3)]
        public string Blz { get; set; }

        [ProtoMember(4)]
        public string Betrag { get; set; }

        [ProtoMember(5)]
        public string Verw1 { get; set; }

        [ProtoMember(6)]
        public string Verw2 { get; set; }

        [ProtoMember(7)]
        public string Verw3 { get; set; }

        [ProtoMember(8)]
        public string Verw4 { get; set; }

        [ProtoMember(9)]
        public string[] strArray { get; set; }

        [ProtoMember(10)]
        public byte[] myByteArray { get; set; }
    }
}
